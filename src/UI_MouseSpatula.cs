using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鼠标锅铲：跟随鼠标的锅铲图标，按压烤台时换成按压造型
/// Follows the pointer. TouchHold is set (to 0.1 s) each frame a grill is being pressed; while it
/// lasts the spatula shows HoldSprite.
/// </summary>
public class UI_MouseSpatula : MonoBehaviour
{
    public static UI_MouseSpatula Instance;

    [Tooltip("按压状态剩余时间")]
    public float TouchHold;
    [Tooltip("锅铲图片")]
    public Image SpatulaArt;
    [Tooltip("普通造型")]
    public Sprite NormalSprite;
    [Tooltip("按压造型")]
    public Sprite HoldSprite;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    private void Update()
    {
        transform.position = Input.mousePosition;
        if (TouchHold > 0)
        {
            TouchHold -= Time.deltaTime;
        }
        if (SpatulaArt != null)
        {
            SpatulaArt.sprite = TouchHold > 0 ? HoldSprite : NormalSprite;
        }
    }
}

/*
 * Moves a UI element's anchored position in a straight line from StartPos to EndPos over MoveTime
 * seconds, then destroys its game object; ComboManager.Cmd_LikeFly sets both endpoints.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnchoredPositionMover : MonoBehaviour
{
    [Tooltip("起点")]
    public Vector2 StartPos;
    [Tooltip("终点")]
    public Vector2 EndPos;
    [Tooltip("移动时间")]
    public float MoveTime;
    [Tooltip("移动计时器")]
    public float MoveTimer;

    [Tooltip("物品美术模块")]
    public Image IconArt;
    [Tooltip("物品UI坐标模块")]
    public RectTransform UnitRect;

    // Start is called before the first frame update
    void Start()
    {
        MoveTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        MoveTimer += Time.deltaTime;
        // Example: with MoveTime 2 and MoveTimer 0.5 the element is a quarter of the way; Lerp
        // clamps the fraction at 1 once the timer passes MoveTime.
        UnitRect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, MoveTimer / MoveTime);
        if (MoveTimer >= MoveTime)
        {
            Destroy(this.gameObject);
        }
    }
}

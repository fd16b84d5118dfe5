using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冰淇淋勺：按住挖球按钮时勺子里有一球冰淇淋
/// The scoop shows in the spoon while one of the scoop buttons is held and usable; the scoop
/// station (EventUnit_Icecream_GetSource_Single) empties the spoon when the button is let go.
/// </summary>
public class UI_Icecream_Spoon : MonoBehaviour
{
    public static UI_Icecream_Spoon Instance;

    [Tooltip("勺子里的冰淇淋球图片")]
    public Image Spoon_Inside_Art;
    [Tooltip("挖球的按钮")]
    public List<EventUnit_Transport_Out> ScoopButtons = new List<EventUnit_Transport_Out>();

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
        foreach (EventUnit_Transport_Out Button in ScoopButtons)
        {
            // 按钮类型4为禁用（桶里没有冰淇淋）
            if (Button != null && Button.Active && Button.ButtonType != 4)
            {
                Spoon_Inside_Art.enabled = true;
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组装台冰淇淋的高亮：拖材料时目标以外的冰淇淋变淡，拖冰淇淋时它本身变色
/// While an ingredient is dragged, every dessert but the one under the pointer fades
/// (Cmd_SetIcecreamAlpha; null: none faded). While a dessert is carried it takes HoldColor
/// (Cmd_SetIcecreamColor; null: all back to white).
/// </summary>
public class EventUnit_IcecreamInventory_SetAlpha : MonoBehaviour
{
    public static EventUnit_IcecreamInventory_SetAlpha Instance;

    [Tooltip("场景中的组装台冰淇淋")]
    public List<EventUnit_IcecreamInventory> IcecreamInventoryList = new List<EventUnit_IcecreamInventory>();
    [Tooltip("变淡后的透明度")]
    public float FadeAlpha = 0.5f;
    [Tooltip("拖动中的冰淇淋的颜色")]
    public Color HoldColor = new Color(1, 1, 0.8f, 1);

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

    /// <summary>
    /// 只有目标冰淇淋不透明，目标为空时全部不透明
    /// </summary>
    public void Cmd_SetIcecreamAlpha(EventUnit_IcecreamInventory Target)
    {
        foreach (EventUnit_IcecreamInventory Icecream in IcecreamInventoryList)
        {
            Cmd_SetArtColor(Icecream, new Color(1, 1, 1, Target == null || Icecream == Target ? 1 : FadeAlpha));
        }
    }

    /// <summary>
    /// 拖动中的冰淇淋变色，为空时全部恢复
    /// </summary>
    public void Cmd_SetIcecreamColor(EventUnit_IcecreamInventory Hold)
    {
        foreach (EventUnit_IcecreamInventory Icecream in IcecreamInventoryList)
        {
            Cmd_SetArtColor(Icecream, Icecream == Hold ? HoldColor : Color.white);
        }
    }

    private void Cmd_SetArtColor(EventUnit_IcecreamInventory Icecream, Color ArtColor)
    {
        foreach (Image Art in Icecream.ArtList)
        {
            Art.color = ArtColor;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顾客的订单气泡：队头的顾客等待时显示订单里还没上的菜
/// Shown while its guest waits at the head of a line (phase 1, TopLineActive, not HideOrder).
/// Cmd_ShowOrderInfo rebuilds one icon per dish still in the order; an icon's Text (if it has one)
/// reads like "汉堡(面包1 肉饼1 芝士1)". Callers that change an order call it again.
/// </summary>
public class GuestAction_UI_Order : MonoBehaviour
{
    [Tooltip("顾客信息")]
    public GuestAction guestAction;
    [Tooltip("气泡元件，负责显隐")]
    public GameObject OrderUnit;
    [Tooltip("菜品图标预制体")]
    public GameObject Icon_Prefab;
    [Tooltip("菜品图标存储网格")]
    public GameObject Icon_Grid;
    [Tooltip("订单文字（全部菜品）")]
    public Text Order_Show;

    private void Start()
    {
        if (guestAction == null)
        {
            guestAction = GetComponentInParent<GuestAction>();
        }
        Cmd_ShowOrderInfo();
    }

    private void Update()
    {
        bool Show = guestAction.GuestPhase == 1 && guestAction.TopLineActive && !guestAction.HideOrder && !guestAction.OrderComplete;
        if (OrderUnit != null && OrderUnit.activeSelf != Show)
        {
            OrderUnit.SetActive(Show);
        }
    }

    /// <summary>
    /// 按订单重建菜品图标
    /// </summary>
    public void Cmd_ShowOrderInfo()
    {
        if (guestAction == null)
        {
            guestAction = GetComponentInParent<GuestAction>();
        }
        if (guestAction == null || guestAction.GuestOrder == null)
        {
            return;
        }

        string Word = "";
        foreach (OrderInfo Info in guestAction.GuestOrder.Info)
        {
            Word += (Word.Length > 0 ? " " : "") + Info.Cmd_ReturnOrderWord();
        }
        if (Order_Show != null)
        {
            Order_Show.text = Word;
        }

        if (Icon_Grid == null || Icon_Prefab == null)
        {
            return;
        }
        //销毁存在的图标
        for (int i = Icon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(Icon_Grid.transform.GetChild(i).gameObject);
        }
        //创建每份菜的图标
        foreach (OrderInfo Info in guestAction.GuestOrder.Info)
        {
            GameObject Icon = Instantiate(Icon_Prefab, Icon_Grid.transform);
            Text IconText = Icon.GetComponentInChildren<Text>(true);
            if (IconText != null)
            {
                IconText.text = Info.Cmd_ReturnOrderWord();
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 以按钮状态区分之名义
/// </summary>
public class WorkShop_ButtonStatus : MonoBehaviour
{
    /// <summary>
    /// 挂载的按钮
    /// </summary>
    public Button button;
    // Start is called before the first frame update
    void Start()
    {
        //先确认工坊管理器在线与否，不在线则关闭按钮功能
        if (WorkShop_Manager.Instance == null)
        {
            // Without a workshop manager, both the button and this script are disabled, so it
            // never responds.
            button.enabled = false;
            this.enabled = false;
            return;
        }

        //在线，则确认当前工坊状态
        if (WorkShop_Manager.Instance.Open)
        {
            // The button is clickable only while the workshop is open. This state is read once, at
            // Start.
            button.enabled = true;
        }else
        {
            button.enabled = false;
        }
        
    }

    /// <summary>
    /// 按键检测
    /// </summary>
    public void Cmd_ButtonDown()
    {
        //在线，则展示面板
        if (WorkShow_Panel.Instance != null)
        {
            //切换到工坊状态
            WorkShow_Panel.Instance.Cmd_ChangeWorkShopPanel(1);
        }
    }
}

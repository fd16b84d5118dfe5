using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 出货按钮：按一下，把ActiveCount个物品逐个送进目标仓库
/// A station button. A press (Cmd_ButtonDown_Active, or a helper setting LeftCount = ActiveCount)
/// starts a run: every IntervalTime one ItemID is taken from SourceInventory (none set: endless
/// supply) and put into the first target inventory with room. LeftCount counts the run down; a run
/// stops early when no target has room. AbleUse tells whether a press would do anything now.
/// </summary>
public class EventUnit_Transport_Out : MonoBehaviour
{
    [Header("按钮状态——————————————————————")]
    [Tooltip("按钮是否可用（有目标仓库有空位、来源有货、未被禁用）")]
    public bool AbleUse;
    [Tooltip("按钮刚被按下（按下后短暂保持）")]
    public bool Active;
    [Tooltip("按钮类型：2为可用，4为禁用")]
    public int ButtonType = 2;
    [Tooltip("按钮图片（不可用时变灰）")]
    public Image ButtonArt;

    [Header("出货相关——————————————————————")]
    [Tooltip("一次按下出货的数量")]
    public int ActiveCount = 1;
    [Tooltip("剩余待出货数量")]
    public int LeftCount;
    [Tooltip("每出一个货的间隔时间")]
    public float IntervalTime = 0.2f;
    [Tooltip("出货计时器")]
    public float IntervalTimer;
    [Tooltip("出货的物品ID")]
    public string ItemID;
    [Tooltip("来源仓库，不填表示无限供应")]
    public EventUnit_Inventory SourceInventory;
    [Tooltip("目标仓库列表，按顺序放入第一个有空位的")]
    public List<EventUnit_Inventory> TargetInventoryList = new List<EventUnit_Inventory>();

    [Header("音效相关——————————————————————")]
    [Tooltip("按下时的音效")]
    public AudioClip CurrectSoundEffect;

    // 按下状态保持的时间
    private float ActiveTimer;

    private void Update()
    {
        AbleUse = Cmd_AbleConfirm();
        if (ButtonArt != null)
        {
            ButtonArt.color = AbleUse ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        }

        if (ActiveTimer > 0)
        {
            ActiveTimer -= Time.deltaTime;
        }
        Active = ActiveTimer > 0;

        if (LeftCount > 0)
        {
            IntervalTimer += Time.deltaTime;
            if (IntervalTimer >= IntervalTime)
            {
                IntervalTimer = 0;
                if (Cmd_TransportOne())
                {
                    LeftCount--;
                }
                else
                {
                    // 没有地方放了，停止这次出货
                    LeftCount = 0;
                }
            }
        }
        else
        {
            IntervalTimer = 0;
        }
    }

    /// <summary>
    /// 按下按钮；禁用（类型4）的按钮按不下
    /// </summary>
    public void Cmd_ButtonDown_Active()
    {
        if (ButtonType == 4)
        {
            return;
        }
        ActiveTimer = 0.1f;
        Active = true;
        if (!Cmd_AbleConfirm() || LeftCount > 0)
        {
            return;
        }
        if (CurrectSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
        }
        LeftCount = ActiveCount;
    }

    /// <summary>
    /// 现在按下是否有效
    /// </summary>
    public bool Cmd_AbleConfirm()
    {
        if (ButtonType == 4 || !enabled)
        {
            return false;
        }
        if (SourceInventory != null && (SourceInventory.UnableUse || SourceInventory.Cmd_ReturnCount(ItemID) <= 0))
        {
            return false;
        }
        return Cmd_ReturnTarget() != null;
    }

    /// <summary>
    /// 第一个可用且有空位的目标仓库
    /// </summary>
    public EventUnit_Inventory Cmd_ReturnTarget()
    {
        foreach (EventUnit_Inventory Target in TargetInventoryList)
        {
            if (Target != null && Target.Cmd_ReturnSpace(ItemID) > 0)
            {
                return Target;
            }
        }
        return null;
    }

    /// <summary>
    /// 运送一个物品，成功返回真
    /// </summary>
    public bool Cmd_TransportOne()
    {
        EventUnit_Inventory Target = Cmd_ReturnTarget();
        if (Target == null)
        {
            return false;
        }
        if (SourceInventory != null && SourceInventory.Cmd_RemoveItem(ItemID, 1) <= 0)
        {
            return false;
        }
        Target.Cmd_AddItem(ItemID, 1);
        return true;
    }
}

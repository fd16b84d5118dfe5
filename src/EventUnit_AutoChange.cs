/*
 * Drives each grill place through a three-state loop every frame. An empty place pulls one raw
 * item from the source inventory, and a changing place advances Progress until it reaches 1. A
 * done place then advances a separate burn Progress until the item is thrown away. The press
 * handler moves done items into the target inventories. Meanwhile the frame loop mirrors each
 * place's state into its event flag, its image fill and tint, and the status text. Progress is
 * reset to 0 at every state change, so it only ever measures the current state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动变化台（烤肉台）：生的放上去会自己烤熟，熟了不拿走就会烤糊
/// Each free place (AutoChangeLogic) takes one SourceItemID from SourceInventory and changes it
/// over ChangeTime at ChangeSpeed. A done item waits; a press (Cmd_ButtonDown_Active) moves the done
/// items into the first target inventories with room as ProductItemID. Left waiting, it burns over
/// PunishTime at PunishSpeed: it is thrown away and raises "生成废品".
/// </summary>
public class EventUnit_AutoChange : MonoBehaviour
{
    [Header("变化速度——————————————————————")]
    [Tooltip("变化速度（烤制速度倍率）")]
    public float ChangeSpeed = 1;
    [Tooltip("惩罚速度（烤糊速度倍率）")]
    public float PunishSpeed = 1;
    [Tooltip("速度为1时变化完成所需时间")]
    public float ChangeTime = 4;
    [Tooltip("速度为1时完成后烤糊所需时间")]
    public float PunishTime = 6;

    [Header("物品相关——————————————————————")]
    [Tooltip("原料所在的仓库")]
    public EventUnit_Inventory SourceInventory;
    [Tooltip("原料ID，例如 生肉饼")]
    public string SourceItemID;
    [Tooltip("成品ID，例如 肉饼")]
    public string ProductItemID;
    [Tooltip("成品送去的仓库，按顺序放入第一个有空位的")]
    public List<EventUnit_Inventory> TargetInventoryList = new List<EventUnit_Inventory>();
    [Tooltip("变化单元列表（每个位置一个）")]
    public List<AutoChangeLogic> AutoChangeList = new List<AutoChangeLogic>();

    [Header("表现相关——————————————————————")]
    [Tooltip("状态文字")]
    public Text Info_Show;
    [Tooltip("取出时的音效")]
    public AudioClip CurrectSoundEffect;
    [Tooltip("烤糊时的音效")]
    public AudioClip WasteSoundEffect;

    private void Update()
    {
        foreach (AutoChangeLogic Logic in AutoChangeList)
        {
            switch (Logic.State)
            {
                // The removal happens inside the condition, so a place turns to state 1 only when
                // one item was really taken. A missing, locked or empty source leaves the place
                // empty, and it tries again next frame.
                case 0:
                    // 空位自动放上原料
                    if (SourceInventory != null && !SourceInventory.UnableUse && SourceInventory.Cmd_RemoveItem(SourceItemID, 1) > 0)
                    {
                        Logic.State = 1;
                        Logic.Progress = 0;
                    }
                    break;
                case 1:
                    // Each frame adds deltaTime*ChangeSpeed/ChangeTime, so cooking takes
                    // ChangeTime/ChangeSpeed seconds; for example, ChangeTime 4 at speed 2
                    // finishes in 2 seconds. Mathf.Max keeps a zero or negative time from dividing
                    // by zero; such a time finishes almost at once.
                    Logic.Progress += Time.deltaTime * ChangeSpeed / Mathf.Max(ChangeTime, 0.01f);
                    if (Logic.Progress >= 1)
                    {
                        Logic.State = 2;
                        Logic.Progress = 0;
                    }
                    break;
                case 2:
                    // Same formula for burning. With PunishTime 6 and PunishSpeed 1, a done item
                    // is thrown away 6 seconds after it finished unless a press takes it first.
                    Logic.Progress += Time.deltaTime * PunishSpeed / Mathf.Max(PunishTime, 0.01f);
                    if (Logic.Progress >= 1)
                    {
                        // 烤糊了，扔掉
                        Logic.State = 0;
                        Logic.Progress = 0;
                        // The place is emptied before the waste is reported, so the next frame can
                        // load a fresh raw item into it.
                        Cmd_WasteConfirm();
                    }
                    break;
            }
            // A null event is replaced so the write below cannot throw. The flag is true only
            // while the place is cooking.
            if (Logic.ChangeEvent == null)
            {
                Logic.ChangeEvent = new EventInfoData();
            }
            Logic.ChangeEvent.Active = Logic.State == 1;
            if (Logic.Art != null)
            {
                Logic.Art.enabled = Logic.State != 0;
                // Empty places are hidden, so the fill only shows in states 1 and 2. The image
                // fills up while cooking, then fills up again, tinted brown, as the item burns.
                Logic.Art.fillAmount = Logic.State == 0 ? 1 : Logic.Progress;
                Logic.Art.color = Logic.State == 2 ? new Color(0.6f, 0.4f, 0.2f, 1) : Color.white;
            }
        }

        if (Info_Show != null)
        {
            Info_Show.text = Cmd_ReturnInfoWord();
        }
    }

    /// <summary>
    /// 按下：把烤好的取出，放进目标仓库
    /// </summary>
    public void Cmd_ButtonDown_Active()
    {
        // Records whether any item went out, so the sound plays once per press rather than once
        // per item.
        bool Moved = false;
        foreach (AutoChangeLogic Logic in AutoChangeList)
        {
            if (Logic.State != 2)
            {
                continue;
            }
            EventUnit_Inventory Target = null;
            // The first target with room wins. Cmd_ReturnSpace gives 0 for a locked target or one
            // without a slot for ProductItemID, so those targets are skipped.
            foreach (EventUnit_Inventory Inventory in TargetInventoryList)
            {
                if (Inventory != null && Inventory.Cmd_ReturnSpace(ProductItemID) > 0)
                {
                    Target = Inventory;
                    break;
                }
            }
            if (Target == null)
            {
                // Every done item has the same ID and checks the same targets. So if this one
                // finds no room, no later one will either, and the rest keep waiting and burning.
                break;
            }
            // Space was just found to be positive, so this adds exactly one item.
            Target.Cmd_AddItem(ProductItemID, 1);
            Logic.State = 0;
            Logic.Progress = 0;
            Moved = true;
        }
        if (Moved && CurrectSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
        }
    }

    /// <summary>
    /// 生成一次废品
    /// </summary>
    public void Cmd_WasteConfirm()
    {
        if (EventCenter.Instance != null)
        {
            // Sets the shared waste flag through EventCenter, which registers the ID on first use.
            // Whoever reacts to the flag reads it and clears it.
            EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品").Active = true;
        }
        if (WasteSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(WasteSoundEffect);
        }
    }

    /// <summary>
    /// 各位置状态的文字，例如 "烤制中50% 已烤好 空"
    /// </summary>
    public string Cmd_ReturnInfoWord()
    {
        string Word = "";
        foreach (AutoChangeLogic Logic in AutoChangeList)
        {
            // Example: one place cooking at 0.5, one done at 0.25 and one empty give "烤制中50%
            // 已烤好(糊25%) 空". FloorToInt truncates, so 0.999 shows as 99%.
            string Part = Logic.State == 0 ? "空" : Logic.State == 1 ? "烤制中" + Mathf.FloorToInt(Logic.Progress * 100) + "%" : "已烤好(糊" + Mathf.FloorToInt(Logic.Progress * 100) + "%)";
            // A space goes only between parts, so an empty place list yields an empty string.
            Word += (Word.Length > 0 ? " " : "") + Part;
        }
        return Word;
    }
}

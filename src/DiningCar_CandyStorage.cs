using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 餐车糖果库：收下客人带来的糖果
/// In the dining-car scene a guest served in time brings a candy (GuestAction_DiningCar_Candy): it
/// moves "糖果入库位置" to itself, raises CandyInEvent and EventCenter.ChangeEvent. This listener then
/// stores the candy in LootManager.CandyCount. CandyAbleEvent, which the guests need to bring one,
/// stays active.
/// </summary>
public class DiningCar_CandyStorage : MonoBehaviour
{
    [Tooltip("糖果可以入库的事件")]
    public PremiseEventInfo CandyAbleEvent;
    [Tooltip("糖果入库事件")]
    public PremiseEventInfo CandyInEvent;
    [Tooltip("糖果数显示")]
    public Text Candy_Show;
    [Tooltip("入库音效")]
    public AudioClip StoreSoundEffect;

    private void Start()
    {
        CandyAbleEvent.Cmd_LoadEvent();
        CandyInEvent.Cmd_LoadEvent();
        CandyAbleEvent.PremiseEvent.Active = true;
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_CandyInConfirm);
        Cmd_RefreshInfo();
    }

    private void OnDestroy()
    {
        if (EventCenter.Instance != null)
        {
            EventCenter.Instance.ChangeEvent.RemoveListener(Cmd_CandyInConfirm);
        }
    }

    /// <summary>
    /// 状态改变时：有糖果入库就收下
    /// </summary>
    public void Cmd_CandyInConfirm()
    {
        if (CandyInEvent.PremiseEvent == null || !CandyInEvent.PremiseEvent.Active)
        {
            return;
        }
        CandyInEvent.PremiseEvent.Active = false;
        LootManager.Instance.CandyCount++;
        if (StoreSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(StoreSoundEffect);
        }
        Cmd_RefreshInfo();
    }

    private void Cmd_RefreshInfo()
    {
        if (Candy_Show != null)
        {
            Candy_Show.text = "糖果" + LootManager.Instance.CandyCount;
        }
    }
}

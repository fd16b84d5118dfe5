using System.Collections.Generic;
using Sandy;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 珊迪的道具栏：特殊顾客送给玩家的道具
/// Scene singleton keeping the items special guests hand the player: the adventurer's magic conch
/// ("神奇海螺") and the cooker's ice creams ("冰淇淋"). A gift from a guest inside a GuestAction_Sandy
/// gets that Sandy's skin-skill level as extra items. The item buttons use one item: an ice cream
/// goes to every guest waiting at the head of a line (GuestAction.Cmd_GetIceCream), the conch has
/// their orders delivered (GuestAction.Cmd_WaitDelivery).
/// </summary>
public class SandyItemManager : MonoBehaviour
{
    public static SandyItemManager Instance;

    [Tooltip("持有的道具")]
    public List<Data_Trans> ItemList = new List<Data_Trans>();
    [Tooltip("道具数量显示")]
    public Text Info_Show;
    [Tooltip("得到道具的音效")]
    public AudioClip GetSoundEffect;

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

    private void Start()
    {
        Cmd_RefreshInfo();
    }

    /// <summary>
    /// 得到道具：Source是送道具的客人
    /// </summary>
    public void Cmd_AddItem(string ItemID, int Count, GameObject Source)
    {
        GuestAction_Sandy Sandy = Source != null ? Source.GetComponentInParent<GuestAction_Sandy>() : null;
        if (Sandy != null)
        {
            Count += Sandy.SkinSkill01_Lv;
        }
        if (Count <= 0)
        {
            return;
        }
        Data_Trans Item = ItemList.Find((Data_Trans d) => d.ID == ItemID);
        if (Item == null)
        {
            Item = new Data_Trans { ID = ItemID };
            ItemList.Add(Item);
        }
        Item.Count += Count;
        if (GetSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(GetSoundEffect);
        }
        Cmd_RefreshInfo();
    }

    /// <summary>
    /// 道具数量
    /// </summary>
    public int Cmd_ReturnCount(string ItemID)
    {
        Data_Trans Item = ItemList.Find((Data_Trans d) => d.ID == ItemID);
        return Item != null ? Item.Count : 0;
    }

    /// <summary>
    /// 使用一个道具，作用于每位队头等待的客人；没有道具或没有客人收下时不消耗
    /// </summary>
    public bool Cmd_UseItem(string ItemID)
    {
        if (Cmd_ReturnCount(ItemID) <= 0 || PlayerDataManager.Instance == null)
        {
            return false;
        }
        bool Used = false;
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            if (Line.GuestList.Count == 0)
            {
                continue;
            }
            GuestAction Guest = Line.GuestList[0];
            Used |= ItemID == SandyItemID.Conch ? Guest.Cmd_WaitDelivery() : Guest.Cmd_GetIceCream();
        }
        if (Used)
        {
            ItemList.Find((Data_Trans d) => d.ID == ItemID).Count--;
            Cmd_RefreshInfo();
        }
        return Used;
    }

    public void Cmd_ButtonDown_UseConch()
    {
        Cmd_UseItem(SandyItemID.Conch);
    }

    public void Cmd_ButtonDown_UseIceCream()
    {
        Cmd_UseItem(SandyItemID.IceCream);
    }

    /// <summary>
    /// 显示每种道具的数量，例如 "神奇海螺1 冰淇淋3"
    /// </summary>
    public void Cmd_RefreshInfo()
    {
        if (Info_Show == null)
        {
            return;
        }
        string Word = "";
        foreach (Data_Trans Item in ItemList)
        {
            Word += (Word.Length > 0 ? " " : "") + Item.ID + Item.Count;
        }
        Info_Show.text = Word;
    }
}

namespace Sandy
{
    /// <summary>
    /// The IDs of Sandy's items, as the guests that hand them over name them.
    /// </summary>
    public static class SandyItemID
    {
        public const string Conch = "神奇海螺";
        public const string IceCream = "冰淇淋";
    }
}

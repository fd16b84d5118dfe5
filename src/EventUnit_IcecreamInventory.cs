using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组装台上的冰淇淋：先放甜筒或冰淇淋盒，再加冰淇淋球和小料
/// The dessert being built on the assembly table. A package goes in first (Cmd_ButtonDown_Package:
/// PackageStatus 1 cone, 2 box); then the stations add scoops and toppings (Cmd_GetIcecreamSource)
/// up to MaxSourceCount. The contents live in the EventUnit_Inventory on the same object: a scoop
/// of flavour N as "ID[N]", a topping under its own ID. Cmd_CleanIcecreamInfo empties it after a
/// serve or a trip to the bin.
/// </summary>
public class EventUnit_IcecreamInventory : MonoBehaviour
{
    [Header("冰淇淋内容——————————————————————")]
    [Tooltip("装冰淇淋的仓库（同一物体上）")]
    public EventUnit_Inventory BaseInventory;
    [Tooltip("包装状态：0没有包装，1甜筒，2冰淇淋盒")]
    public int PackageStatus;
    [Tooltip("最多能加几份（冰淇淋球和小料）")]
    public int MaxSourceCount = 6;

    [Header("表现——————————————————————")]
    [Tooltip("冰淇淋的动画机")]
    public Animator IcecreamAnimator;
    [Tooltip("冰淇淋的美术图片")]
    public List<Image> ArtList = new List<Image>();
    [Tooltip("甜筒图片")]
    public Image ConeArt;
    [Tooltip("冰淇淋盒图片")]
    public Image BoxArt;

    private void Awake()
    {
        if (BaseInventory == null)
        {
            BaseInventory = GetComponent<EventUnit_Inventory>();
        }
    }

    private void Update()
    {
        ConeArt.enabled = PackageStatus == 1;
        BoxArt.enabled = PackageStatus == 2;
    }

    /// <summary>
    /// 冰淇淋内容里的物品ID：冰淇淋球（子类型为口味+1）记作"ID[口味]"，其他用原ID
    /// </summary>
    public static string Cmd_ReturnSourceID(string SourceID, int SourceType)
    {
        return SourceType > 0 ? SourceID + "[" + (SourceType - 1) + "]" : SourceID;
    }

    /// <summary>
    /// 放上包装：已有包装时晃一下，不再放
    /// </summary>
    public void Cmd_ButtonDown_Package(int PackageType)
    {
        if (PackageStatus != 0)
        {
            IcecreamAnimator.Play("组装台冰淇淋_晃动");
            return;
        }
        PackageStatus = PackageType;
        EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(BaseInventory, this);
    }

    /// <summary>
    /// 加一份材料：有包装且没放满时收下并返回真
    /// </summary>
    public bool Cmd_GetIcecreamSource(string SourceID, int SourceType)
    {
        int Count = 0;
        foreach (Data_Trans Item in BaseInventory.ItemList)
        {
            Count += Item.Count;
        }
        if (PackageStatus == 0 || Count >= MaxSourceCount)
        {
            return false;
        }

        string ID = Cmd_ReturnSourceID(SourceID, SourceType);
        Data_Trans Source = BaseInventory.Cmd_SearchCurrectItem(ID);
        if (Source == null)
        {
            Source = new Data_Trans { ID = ID };
            BaseInventory.ItemList.Add(Source);
        }
        Source.Count++;
        return true;
    }

    /// <summary>
    /// 清空冰淇淋（送出或倒掉）
    /// </summary>
    public void Cmd_CleanIcecreamInfo()
    {
        PackageStatus = 0;
        BaseInventory.ItemList.Clear();
        EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(BaseInventory, this);
    }

    /// <summary>
    /// 冰淇淋图片是否接收射线：拖动时关（0），放下后开（1），好让指针认出下面的客人
    /// </summary>
    public void Cmd_SwitchArtRaycase(int Mode)
    {
        foreach (Image Art in ArtList)
        {
            Art.raycastTarget = Mode == 1;
        }
    }
}

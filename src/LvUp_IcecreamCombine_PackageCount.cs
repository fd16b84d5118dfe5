/*
 * Applies an upgrade level to a warehouse's capacity at startup. The level is read from LvUpData
 * by ID, reduced by LvUpDelay and clamped at zero, or replaced by TestLv in test mode. Every item
 * in CurrectInventory then gets MaxCount = BaseCount + PlusCountPerLv × level.
 */
using UnityEngine;

/// <summary>
/// 冰淇淋强化节点：提升包装容量
/// </summary>
public class LvUp_IcecreamCombine_PackageCount : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("升级项关联部分————————————————")]
    [Tooltip("测试模式")]
    public bool Test;
    [Tooltip("测试等级")]
    public int TestLv;


    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("基础数量")]
    public int BaseCount;
    [Tooltip("每一级增加的数量")]
    public int PlusCountPerLv;

    // Start is called before the first frame update
    void Start()
    {
        // 计算等级
        int CalculateLv = 0;
        // With no LvUpData instance or no matching info, the level stays 0 and only BaseCount
        // applies.
        if (LvUpData.Instance != null)
        {
            CurrectLvUpInfo = LvUpData.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo != null)
            {
                // 读取实际等级，并用等级读取机制减去同步屏蔽的部分
                CalculateLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (CalculateLv < 0)
                {
                    CalculateLv = 0;
                }
            }
        }


        // 测试模式
        if (Test == true)
        {
            // Test mode overrides any stored level; negative test levels are also clamped to 0.
            CalculateLv = TestLv;
            if (CalculateLv < 0)
            {
                CalculateLv = 0;
            }
        }

        // 更新进去
        int NowCount = BaseCount + PlusCountPerLv * CalculateLv;
        // Example: BaseCount 5, PlusCountPerLv 2, NowLv 4 and LvUpDelay 1 give level 3, so every
        // item gets a cap of 11.
        foreach (Data_Trans EachTrans in CurrectInventory.ItemList)
        {
            EachTrans.MaxCount = NowCount;
        }
    }
}

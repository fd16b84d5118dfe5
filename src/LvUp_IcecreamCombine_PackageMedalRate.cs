/*
 * Applies an upgrade level to the package medal rate in IcePlayerDataManager at startup. The level
 * is the stored level minus LvUpDelay, clamped at zero, or TestLv in test mode. The rate is
 * BasePackageRate + PlusPackageRatePerLv × level.
 */
using UnityEngine;

/// <summary>
/// 冰淇淋强化节点效果包-更容易赚到勋章
/// </summary>
public class LvUp_IcecreamCombine_PackageMedalRate : MonoBehaviour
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

    [Tooltip("基础概率")]
    public float BasePackageRate;
    [Tooltip("每一级增加的概率")]
    public float PlusPackageRatePerLv;

    // Start is called before the first frame update
    void Start()
    {
        // 计算等级
        int CalculateLv = 0;
        // Without LvUpData or a matching info, the level stays 0 and the rate is just
        // BasePackageRate.
        if (LvUpData.Instance != null)
        {
            CurrectLvUpInfo = LvUpData.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo != null)
            {
                // 读取实际等级，并用等级读取机制减去同步屏蔽的部分
                CalculateLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                // Example: NowLv 2 with LvUpDelay 3 gives -1, which is clamped to 0. With level 4,
                // BasePackageRate 0.1 and PlusPackageRatePerLv 0.05, the rate would be 0.3.
                if (CalculateLv < 0)
                {
                    CalculateLv = 0;
                }
            }
        }


        // 测试模式
        if (Test == true)
        {
            CalculateLv = TestLv;
            if (CalculateLv < 0)
            {
                CalculateLv = 0;
            }
        }

        // 更新进去
        IcePlayerDataManager.Instance.MedalRate_Package = BasePackageRate + PlusPackageRatePerLv * CalculateLv;
    }
}

/*
 * Once, at Start, adds this upgrade's effective level (NowLv minus LvUpDelay, floored at 0) to
 * PlayerDataManager.Instance.TopTimeCount. Nothing is added when the calculator or the upgrade is
 * missing.
 */
using UnityEngine;

/// <summary>
/// 以顶层之名义
/// </summary>
public class LvUp_TopTimeCountUp : MonoBehaviour
{
    #region 关联相关
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        //获取监测中心，找到对应的升级项
        if (QuestData_Calculator.Instance != null)
        {
            //初始化来源
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            #region 检查是否存在该升级项
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            #endregion

            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0) { Lv = 0; }

            //检查等级
            PlayerDataManager.Instance.TopTimeCount += Lv;

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

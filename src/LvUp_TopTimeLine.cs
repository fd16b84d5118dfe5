/*
 * Keeps one instance in the static Instance and, at Start, stores the effective upgrade level in
 * the public Lv so other code can read it through that instance.
 */
using UnityEngine;

/// <summary>
/// 以顶层之名义
/// </summary>
public class LvUp_TopTimeLine : LvUpUnit
{
    public static LvUp_TopTimeLine Instance;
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

    #region 排队有序相关
    [Header("排队有序关联部分—————————————————")]
    [Tooltip("是否启动")]
    public int Lv;
    #endregion

    private void Awake()
    {
        if (Instance != null)
        {
            //单例
            Destroy(this);
            return;
        }
        Instance = this;
    }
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

            // The local Lv shadows the field, which is why the field is written through this.Lv; a
            // missing calculator or upgrade leaves the field at its Inspector value.
            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0) { Lv = 0; }

            this.Lv = Lv;

        }
    }

}

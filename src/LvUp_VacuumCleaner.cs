/*
 * Runs an automatic coin pickup in cycles: a cooldown phase, then a running phase during which the
 * pickup event is active, shown on a bar that drains in each phase. Start fetches the event from
 * EventCenter and the upgrade level, and unlocks the feature only above level 0. Update then
 * alternates between the run timer and the cooldown timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 以吸尘器之名义
/// </summary>
public class LvUp_VacuumCleaner : MonoBehaviour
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

    #region 功能
    [Header("吸尘器功能—————————————————")]
    [Tooltip("每一级能运行的时间")]
    public float ActionKeepTime_PerLv;
    [Tooltip("运行时间")]
    [HideInInspector]
    public float ActionKeepTime;
    [Tooltip("运行时间-计时器")]
    [HideInInspector]
    public float ActionKeepTimer;
    [Tooltip("冷却时间")]
    public float CD_Time;
    [Tooltip("冷却时间-计时器")]
    [HideInInspector]
    public float CD_Timer;
    [Tooltip("能否启动")]
    [HideInInspector]
    public bool Able;
    [Tooltip("是否处于启动状态")]
    [HideInInspector]
    public bool Active;
    [Tooltip("对应的自动捡钱事件")]
    public PremiseEventInfo EventInfo;
    #endregion

    #region 造型显示
    [Header("造型显示功能—————————————————")]
    [Tooltip("美术元件")]
    public GameObject ArtUnit;
    #endregion

    #region CD功能
    [Header("CD显示功能—————————————————")]
    [Tooltip("CD显示元件")]
    public GameObject CDBar_Unit;
    [Tooltip("CD显示UI图片")]
    public Image CDBar;
    [Tooltip("CD颜色")]
    public List<Color> CD_Colors;
    [Tooltip("吸钱器动画")]
    public Animator AnimatorUnit;
    #endregion


    // Start is called before the first frame update
    void Start()
    {
        //获取事件数据
        EventInfo.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(EventInfo.PremiseEventID);
        // Hidden until the level check shows it, so level 0 or a missing upgrade leaves the art
        // off and Able false.
        ArtUnit.SetActive(false);
        //一开始先暂停能力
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
            if (Lv > 0)
            {
                //开启显示
                ArtUnit.SetActive(true);
                //打开能力
                Able = true;
                //运行时间
                ActionKeepTime = ActionKeepTime_PerLv * Lv;
            }

        }

        // Starts with the event off and a full cooldown, so the first cycle waits CD_Time before
        // running; these lines are skipped when the upgrade lookup fails.
        EventInfo.PremiseEvent.Active = false;
        CD_Timer = CD_Time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Able)
        {
            //判断是否处于运行状态
            if (ActionKeepTimer > 0)
            {
                ActionKeepTimer -= Time.deltaTime;
                // The event and the animation are turned off on the frame the timer crosses 0; the
                // bar's fill can go below 0 that frame, and Image clamps fillAmount to the 0 to 1
                // range.
                if (ActionKeepTimer <= 0)
                {
                    //关闭掉拾取物
                    EventInfo.PremiseEvent.Active = false;
                    //关闭动画
                    AnimatorUnit.Play("默认动画");
                }

                //CD显示
                CDBar.fillAmount = ActionKeepTimer / ActionKeepTime;
                // Index 0 colours the running phase and index 1 the cooldown, so CD_Colors needs
                // at least two entries.
                CDBar.color = CD_Colors[0];
            }
            else //判断是否还处于CD模式
            {
                //CD计时
                if (CD_Timer > 0) 
                {
                    CD_Timer -= Time.deltaTime;

                    //CD显示
                    CDBar.fillAmount = CD_Timer / CD_Time;
                    CDBar.color = CD_Colors[1];
                }
                else//准备重置
                {
                    // Both timers are refilled at once: the run phase starts next frame, and the
                    // cooldown begins only after it ends, so one full cycle lasts ActionKeepTime
                    // plus CD_Time.
                    ActionKeepTimer = ActionKeepTime;
                    CD_Timer = CD_Time;
                    //拉起是否拾取钱的事件来提供拾取器功能
                    EventInfo.PremiseEvent.Active = true;
                    //启动动画
                    AnimatorUnit.Play("呼吸动画");
                }
            }

        }

    }
}

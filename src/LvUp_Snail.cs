/*
 * Shows a snail on a UI canvas whose visibility and speed come from an upgrade level, walks it
 * between preset points, and lets it calm guests it touches. Start, and Cmd_RefreshLvUpInfo later
 * on, look up the upgrade through QuestData_Calculator and subtract LvUpDelay; movement is
 * switched on only when the result is above zero. While active, Update calls Cmd_SnailAction every
 * frame, and each time a leg is finished Cmd_MovePosConfirm picks new start and end points from
 * MovePoints. A Spine completion handler swaps between two looping move animations, and
 * OnTriggerEnter2D cuts a guest's Timer and plays a one-shot skill animation.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class LvUp_Snail : LvUpUnit
{
    #region 关联相关
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    /// <summary>
    /// Subtracted from the upgrade's NowLv and clamped at 0; for example, NowLv 3 with delay 1
    /// gives level 2, and NowLv 1 with delay 1 gives 0, which keeps the snail hidden.
    /// </summary>
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 小蜗数据
    [Header("小蜗关联部分————————————————")]
    [Tooltip("小蜗启动")]
    public bool SnailActive;
    [Tooltip("小蜗元件")]
    public GameObject Snail_Unit;
    [Tooltip("小蜗的UI坐标系")]
    public RectTransform Snail_Rect;
    [Tooltip("小蜗的移动点位")]
    public List<RectTransform> MovePoints;
    #endregion

    #region 动画相关
    [Header("小蜗动画部分————————————————")]
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    public AudioClip SnailMeowSE;
    public bool MeowActive;

    #endregion

    #region 移动相关
    [Header("小蜗移动相关——————————")]
    [Tooltip("基础移动速度")]
    public float BasicMoveSpeed;
    [Tooltip("移动速度每级加多少")]
    public float MoveSpeedGrow_Lv;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    [Tooltip("移动距离")]
    [HideInInspector]
    public float MoveDis;
    [Tooltip("当前移动距离")]
    [HideInInspector]
    public float NowMoveDis;
    [Tooltip("起点")]
    [HideInInspector]
    public Vector2 StartPos;
    [Tooltip("终点")]
    [HideInInspector]
    public Vector2 EndPos;

    /// <summary>
    /// Fraction of a guest's KeepTime taken off its Timer; for example, KeepTime 20 and rate 0.25
    /// remove 5, and the Timer is floored at 0.
    /// </summary>
    [Tooltip("冷静百分比")]
    public float CalmRate;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        #region 初始化
        // Reset before the scene check, so in scenes whose name starts with "WS_" the snail stays
        // hidden and Update does nothing.
        SnailActive = false;
        //小蜗根据相关的升级项来启动
        Snail_Unit.SetActive(false);

        //如果检查到是工坊场景，则直接退出
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("WS_"))
        {
            return;
        }

        //获取监测中心，找到对应的升级项
        if (QuestData_Calculator.Instance != null)
        {
            //初始化来源
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            #region 检查是否存在该升级项
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            #endregion

            
            // Effective level is the upgrade level minus the delay, never below 0; only a level of
            // 1 or more activates the snail.
            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0) { Lv = 0; }
            //检查等级
            if (Lv > 0)
            {
                SnailActive = true;
                //小蜗根据相关的升级项来启动
                Snail_Unit.SetActive(true);
                //计算移动速度
                MoveSpeed = BasicMoveSpeed + (MoveSpeedGrow_Lv * (Lv - 1));
            }

            #endregion

            #region 动画
            // Fires whenever any animation on this skeleton completes, including the one-shot
            // skill animation, and hands control back to a looping move animation.
            CurrectSpine.AnimationState.Complete += delegate (TrackEntry entry) {
                Cmd_FinishConfirm();
            };
            #endregion
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (SnailActive) 
        {
            Cmd_SnailAction();
        }

    }

    /// <summary>
    /// 小蜗移动
    /// </summary>
    public void Cmd_SnailAction()
    {
        //小蜗移动
        if (NowMoveDis < MoveDis)
        {
            //小蜗移动
            NowMoveDis += MoveSpeed * Time.deltaTime;
            // The progress ratio NowMoveDis / MoveDis can pass 1 on the last frame of a leg;
            // Vector2.Lerp clamps it, so the snail lands exactly on EndPos, and the next frame
            // plans a new leg.
            Snail_Rect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
        }
        else
        {
            Cmd_MovePosConfirm();
        }
    }

    /// <summary>
    /// 移动坐标检测
    /// </summary>
    public void Cmd_MovePosConfirm()
    {
        // Distances are measured from where the snail stands. The nearest point becomes StartPos
        // and the farthest becomes EndPos, so after finishing a leg it usually heads for the
        // farthest point. Strict comparisons keep the earlier list entry on ties. If start and end
        // coincide, MoveDis is 0 and a new leg is planned every frame.
        Vector2 Pos = Snail_Rect.anchoredPosition;
        float MaxDistance = 0;
        float MinDistance = float.PositiveInfinity;
        foreach (RectTransform Unit in MovePoints)
        {
            //最大值
            if (Vector2.Distance(Pos, Unit.anchoredPosition) > MaxDistance)
            {
                MaxDistance = Vector2.Distance(Pos, Unit.anchoredPosition);
                EndPos = Unit.anchoredPosition;
            }
            
            //最小值
            if (Vector2.Distance(Pos, Unit.anchoredPosition) < MinDistance)
            {
                MinDistance = Vector2.Distance(Pos, Unit.anchoredPosition);
                StartPos = Unit.anchoredPosition;
            }
        }

        //归零
        NowMoveDis = 0;
        //获得距离
        MoveDis = Vector2.Distance(StartPos, EndPos);

        //判断方向
        if (StartPos.x > EndPos.x)
        {
            // Moving left (start x greater than end x) keeps the default facing; moving right
            // flips the unit 180 degrees around Y.
            Snail_Unit.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            Snail_Unit.transform.localEulerAngles = new Vector3(0, 180, 0);
        }

    }

    /// <summary>
    /// 来客层检测
    /// </summary>
    /// <param name="collision"></param>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only guests with TopLineActive, in phase 1 and not in SkillMode, are affected; every
        // qualifying touch applies the full reduction again.
        if (collision.gameObject.GetComponent<GuestAction>() != null)
        {
            GuestAction GA = collision.gameObject.GetComponent<GuestAction>();

            //判断是否开启了顶部层
            if (GA.TopLineActive)
            {
                //判断是不是阶段1
                if (GA.GuestPhase == 1 && GA.SkillMode == false)
                {
                    GA.Timer -= GA.KeepTime * CalmRate;
                    if (GA.Timer < 0)
                    {
                        GA.Timer = 0;
                    }
                    //触发条猛烈震动
                    GA.GetComponentInChildren<GuestAction_UI_Timer>().BarAni.Play("耐心条_震动");
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(SnailMeowSE);
                    // Plays once on track 0; when it completes, the Complete handler calls
                    // Cmd_FinishConfirm to resume walking.
                    CurrectSpine.AnimationState.SetAnimation(0, "小蜗技能2", false);
                    MeowActive = true;
                }
            }
        }
    }

    /// <summary>
    /// 结束帧检查，障变动画
    /// </summary>
    public void Cmd_FinishConfirm()
    {
        // Random.Range on ints returns 0 to 99, so values 76 to 99 (24 of 100) pick "移动2", and the
        // rest pick "移动".
        if (Random.Range(0, 100) > 75) 
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动2", true);
        }
        else
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        }

    }

    #region 工坊使用

    /// <summary>
    /// 销毁重构，更改等级
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        // Repeats Start's setup so a level change takes effect: the snail is hidden and stopped
        // first, then re-enabled and re-speeded only if the new effective level is above zero.
        SnailActive = false;
        //小蜗根据相关的升级项来启动
        Snail_Unit.SetActive(false);

        //如果检查到是工坊场景，则直接退出
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("WS_"))
        {
            return;
        }

        //获取监测中心，找到对应的升级项
        if (QuestData_Calculator.Instance != null)
        {
            //初始化来源
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            #region 检查是否存在该升级项
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            #endregion


            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0) { Lv = 0; }
            //检查等级
            if (Lv > 0)
            {
                SnailActive = true;
                //小蜗根据相关的升级项来启动
                Snail_Unit.SetActive(true);
                //计算移动速度
                MoveSpeed = BasicMoveSpeed + (MoveSpeedGrow_Lv * (Lv - 1));
            }

            #region 动画
            CurrectSpine.AnimationState.Complete += delegate (TrackEntry entry) {
                Cmd_FinishConfirm();
            };
            #endregion
        }


    }

    #endregion
}

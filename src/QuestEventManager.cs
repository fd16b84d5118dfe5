using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡事件管理器：关卡的时钟和本关收入
/// The level's clock and takings. StartDelay seconds after the scene starts QuestStart turns true
/// (guests come); after QuestTime more seconds it turns false again (no new guests; the level ends
/// once the last guest has left, see QuestData_GameFinishInfo). Coins collected go through
/// Cmd_GetIncome into QuestIncome_Now.
/// </summary>
public class QuestEventManager : MonoBehaviour
{
    public static QuestEventManager Instance;

    [Header("关卡时间——————————————————————")]
    [Tooltip("关卡是否正在营业")]
    public bool QuestStart;
    [Tooltip("关卡是否已经结算")]
    public bool QuestFinish;
    [Tooltip("开始营业前的准备时间")]
    public float StartDelay = 1;
    [Tooltip("营业时长")]
    public float QuestTime = 90;
    [Tooltip("已营业的时间")]
    public float QuestTimer;
    [Tooltip("营业时间是否已经结束")]
    public bool TimeUp;

    [Header("收入——————————————————————")]
    [Tooltip("本关当前收入")]
    public int QuestIncome_Now;
    [Tooltip("是否是小费模式")]
    public bool TipMode;

    [Header("界面——————————————————————")]
    [Tooltip("剩余时间显示")]
    public Text CountDown_Show;
    [Tooltip("剩余时间进度条")]
    public Image CountDown_Bar;
    [Tooltip("收入显示")]
    public Text Income_Show;

    // 准备计时
    private float StartTimer;
    // 是否已经开过门（开门只有一次，营业结束或提前结束后不会重新开门）
    private bool Opened;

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
        QuestStart = false;
        QuestFinish = false;
        TimeUp = false;
        QuestTimer = 0;
        StartTimer = 0;
        Opened = false;
        QuestIncome_Now = 0;
        // 小费关卡的结算脚本在场时，本关是小费模式
        if (QuestData_GameFinishInfo_Tip.Instance != null)
        {
            TipMode = true;
        }
    }

    private void Update()
    {
        if (!Opened)
        {
            StartTimer += Time.deltaTime;
            if (StartTimer >= StartDelay)
            {
                Opened = true;
                QuestStart = true;
            }
        }
        else if (QuestStart)
        {
            QuestTimer += Time.deltaTime;
            if (QuestTimer >= QuestTime)
            {
                QuestTimer = QuestTime;
                QuestStart = false;
                TimeUp = true;
            }
        }

        if (CountDown_Show != null)
        {
            CountDown_Show.text = Mathf.CeilToInt(QuestTime - QuestTimer).ToString();
        }
        if (CountDown_Bar != null)
        {
            CountDown_Bar.fillAmount = 1 - QuestTimer / Mathf.Max(QuestTime, 0.01f);
        }
        if (Income_Show != null)
        {
            Income_Show.text = QuestIncome_Now.ToString();
        }
    }

    /// <summary>
    /// 获得收入（负数为扣除），收入不会低于0
    /// </summary>
    public void Cmd_GetIncome(int Value)
    {
        QuestIncome_Now += Value;
        if (QuestIncome_Now < 0)
        {
            QuestIncome_Now = 0;
        }
    }
}

using UnityEngine;

/// <summary>
/// 冰淇淋关卡的事件管理器：一天的营业时间、本日收入和勋章
/// The ice day's clock and takings. StartDelay seconds after the scene starts the shop opens
/// (QuestStart, guests come); after QuestTime more seconds it closes (QuestStart false again; the
/// day ends once the last guest has left, see QuestData_GameFinishInfo_Ice). Coins collected go
/// through Cmd_GetIncome into QuestIncome_Now, medals into QuestIncome_Medal.
/// </summary>
public class IceQuestEventManager : MonoBehaviour
{
    public static IceQuestEventManager Instance;

    [Header("营业时间——————————————————————")]
    [Tooltip("是否正在营业")]
    public bool QuestStart;
    [Tooltip("本日是否已经结算")]
    public bool QuestFinish;
    [Tooltip("开门前的准备时间")]
    public float StartDelay = 1;
    [Tooltip("营业时长")]
    public float QuestTime = 120;
    [Tooltip("已营业的时间")]
    public float QuestTimer;

    [Header("收入——————————————————————")]
    [Tooltip("本日收入")]
    public int QuestIncome_Now;
    [Tooltip("本日获得的勋章")]
    public int QuestIncome_Medal;

    // 准备计时
    private float StartTimer;
    // 是否已经开过门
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
            }
        }
    }

    /// <summary>
    /// 获得收入
    /// </summary>
    public void Cmd_GetIncome(int Value)
    {
        QuestIncome_Now += Value;
    }
}

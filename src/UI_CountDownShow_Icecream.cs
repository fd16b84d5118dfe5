/*
 * Shows the day number once at start. Each frame it shows the remaining level time from
 * IceQuestEventManager as a zero-padded mm:ss clock, switching to the closed text once no whole
 * second remains.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冰淇淋显示倒计时
/// </summary>
public class UI_CountDownShow_Icecream : MonoBehaviour
{
    [Tooltip("引用冰淇淋关卡事件管理器")]
    public IceQuestEventManager QuestManager;

    [Tooltip("当前天数")]
    public int Time_Day;
    [Tooltip("日期显示文本")]
    public Text DailyText;
    [Tooltip("时间显示文本")]
    public Text TimeText;
    [Tooltip("动画表现")]
    public Animator TimerAni;
    [Tooltip("触发呼吸")]
    public bool BreathAni_Active;
    [Tooltip("呼吸强化")]
    public bool BreathAni_PowerUp;


    [Tooltip("工作时间。前面是开始时间，后面是打烊时间，需要换算成分钟。\n例：9点00→540分钟,21点00→1260分钟")]
    public Vector2 WorkTime;


    // Start is called before the first frame update
    void Start()
    {
        BreathAni_Active = false;
        BreathAni_PowerUp = false;
        // The day is read only once, so a change to NowDaily during the level is not shown.
        Time_Day = DailyManager.Instance.NowDaily;
        DailyText.text = string.Format("第{0}天", Time_Day);
    }

    // Update is called once per frame
    void Update()
    {
        // The difference is truncated toward zero; e.g. 125.7 seconds left shows 02:05, while 0.9
        // seconds left gives 0 and the closed text.
        int Seconds = (int)(QuestManager.QuestTime - QuestManager.QuestTimer);          // 以秒形式显示的时间差值(由于是倒计时这里是做的一个减法)
        int TimeMin = Seconds / 60;               // 将总时间差值转换为分钟数
        int TimeSec = Seconds % 60;               // 将总时间差值转换为秒数

        // 防止时间出现负数现象
        if (TimeMin < 0)
        {
            // After the time runs out, QuestTimer can exceed QuestTime and make both parts
            // negative, so they are clamped to 0.
            TimeMin = 0;
        }
        if (TimeSec < 0)
        {
            TimeSec = 0;
        }

        string MinText = TimeMin.ToString();
        // Single digits get a leading zero, e.g. 7 becomes 07.
        if (TimeMin < 10)
        {
            MinText = "0" + MinText;
        }

        string SecText = TimeSec.ToString();
        if (TimeSec < 10)
        {
            SecText = "0" + SecText;
        }

        if (Seconds > 0)
        {
            TimeText.text = MinText + ":" + SecText; 
        }
        else
        {
            TimeText.text = "已打烊";
        }
    }
}

/*
 * Tracks the state of an ice cream level and settles it once. Each frame it counts and lowers the
 * incomplete and waste event flags from EventCenter. ScoreInfoConfirm then arms itself when the
 * quest starts. Once the quest has stopped and the guest grid is empty, it adds the level income
 * to the saved coin total, pauses time, updates the daily record and spawns the result panel with
 * the score. Cmd_RefreshHPIcon rebuilds the HP icon row from PlayerHP.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冰淇淋扫描管理器下的关卡结束数据计算工具组
/// </summary>
public class QuestData_GameFinishInfo_Ice : MonoBehaviour
{
    [Header("分数结算相关——————————————————————————")]
    [Tooltip("未给齐事件")]
    public EventInfoData UnComplete;
    [Tooltip("生成废品事件")]
    public EventInfoData WasteFood;
    [Tooltip("未能完美提供菜品的次数")]
    public int NotClearCount;
    [Tooltip("生成废品的次数")]
    public int WasteCount;
    [Tooltip("判断游戏是否结束")]
    public bool ScoreConfirm;
    [Tooltip("是否进行了结算")]
    public bool BeenConfirmed;



    [Header("玩家血量相关——————————————————————————")]
    [Tooltip("血量限制")]
    public bool HPLimit;
    [Tooltip("玩家血量")]
    public int PlayerHP;
    [Tooltip("血量图标存储网格")]
    public GameObject HP_Grid;
    [Tooltip("血量图标")]
    public GameObject HP_Prefab;



    [Header("结算界面相关——————————————————————————")]
    [Tooltip("结算界面元件")]
    public GameObject GameFinish_Prefab;
    [Tooltip("结算界面元件存储网格")]
    public Transform GameFinish_Grid;


    // Start is called before the first frame update
    void Start()
    {
        // The events are looked up by name once; Update reads their Active flags every frame.
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;
    }

    // Update is called once per frame
    void Update()
    {
        // 信息收集
        if (IceQuestEventManager.Instance != null)
        {
            // Each raised flag is counted and lowered in the same frame, so one raise adds one to
            // its counter.
            if (UnComplete.Active)
            {
                NotClearCount += 1;
                UnComplete.Active = false;
            }
            if (WasteFood.Active)
            {
                WasteCount += 1;
                WasteFood.Active = false;
            }


            ScoreInfoConfirm();
        }
    }



    // 接口：残血图标显示
    public virtual void Cmd_RefreshHPIcon()
    {
        // 清空重置
        for (int i = HP_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Children are removed from the last index down; Destroy takes effect at the end of
            // the frame, so old icons still count as children while the new ones are added.
            Destroy(HP_Grid.transform.GetChild(i).gameObject);
        }

        // 重新生成
        for (int i = 0; i < PlayerHP; i++)
        {
            GameObject BlankIcon = Instantiate(HP_Prefab, HP_Grid.transform);
            BlankIcon.GetComponent<GameFinishInfo_HP>().Manager_I = this;
            // Each icon gets a back reference and its 1-based position; e.g. PlayerHP 3 creates
            // icons numbered 1, 2 and 3.
            BlankIcon.GetComponent<GameFinishInfo_HP>().HP = i + 1;
        }
    }

    // 方法：结算情况（游戏结束时临时准备存储记忆数据）
    public virtual void ScoreInfoConfirm()
    {
        // 游戏开始
        if (IceQuestEventManager.Instance.QuestStart && ScoreConfirm == false)
        {
            ScoreConfirm = true;
        }

        // 游戏结束的判定条件
        bool GameOver = false;
        // ScoreConfirm blocks a game over before the quest has ever started, when QuestStart is
        // also false and the grid may be empty.
        if(IceQuestEventManager.Instance.QuestStart == false && IcePlayerDataManager.Instance.Guest_Grid.transform.childCount <= 0 && ScoreConfirm == true)
        {
            GameOver = true;
        }

        // 达成
        if (GameOver && BeenConfirmed == false)
        { 
            // BeenConfirmed is only reset in Start, so settlement runs once per instance.
            BeenConfirmed = true;

            int CountPoint = IceQuestEventManager.Instance.QuestIncome_Now;      // 最终游戏分数
            LvUpData.Instance.CoinCount += CountPoint;
            LvUpData.Instance.SaveLvUpData();

            // Freezing scaled time stops gameplay; the result panel times its phases with unscaled
            // time.
            Time.timeScale = 0;

            DailyManager.Instance.DailyUpdate(1);

            // 生成分数界面
            GameObject ScoreUnit = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
            (ScoreUnit.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
            ScoreUnit.transform.localScale = new Vector3(1, 1, 1);
            QuestData_GameFinishPanel_Ice UnitAction = ScoreUnit.GetComponent<QuestData_GameFinishPanel_Ice>();
            UnitAction.QuestScore = CountPoint;
            UnitAction.AniAction = true;                                                        // 触发效果

            IceQuestEventManager.Instance.QuestFinish = true;                                   // 关卡结束标记

            // Clearing ScoreConfirm keeps GameOver false on later frames as well.
            ScoreConfirm = false;

            LvUpData.Instance.AutoOpenPanel = true;
        }
    }
}

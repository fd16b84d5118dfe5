using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

/// <summary>
/// Workshop state for the scene it is in. Instance is null outside scenes that have one, which
/// the _WS components and the map's workshop button test.
/// On the map it starts a workshop run of the chosen kind (Cmd_EnterWorkShop). In the run's scene ("WS_...") it
/// offers a random upgrade pick every SelectionTime seconds while the level is open; a pick raises
/// that upgrade one level for the run, refreshes the helpers, and is given back when the run's
/// scene closes.
/// </summary>
public class WorkShop_Manager : MonoBehaviour
{
    public static WorkShop_Manager Instance;

    [Tooltip("工坊是否开放")]
    public bool Open;
    [Tooltip("当前选择的厨师类型：1为金哥")]
    public int NowSelectCookerType;

    [Header("进入工坊——————————————————————")]
    [Tooltip("每种工坊的场景名（以WS_开头）")]
    public List<string> WorkShopSceneIDList = new List<string>();
    [Tooltip("每种工坊使用的关卡数据，与场景名一一对应")]
    public List<QuestData> WorkShopQuestDataList = new List<QuestData>();

    [Header("随机升级——————————————————————")]
    [Tooltip("随机升级面板")]
    public WorkShop_LvUpPanel_RandomSelect LvUpPanel;
    [Tooltip("可供选择的升级项（数字ID）")]
    public List<int> LvUpIDNumList = new List<int>();
    [Tooltip("每次给出几个选项")]
    public int SelectionCount = 3;
    [Tooltip("每隔几秒给出一次选择")]
    public float SelectionTime = 15;
    [Tooltip("选择计时器")]
    public float SelectionTimer;
    [Tooltip("选择后要刷新的升级组件")]
    public List<LvUpUnit> LvUpUnitList = new List<LvUpUnit>();

    // 本次工坊中提升过的升级项（离开时退回）
    private List<LvUpInfo> RaisedList = new List<LvUpInfo>();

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
        if (LvUpPanel == null || QuestEventManager.Instance == null || !QuestEventManager.Instance.QuestStart)
        {
            return;
        }

        SelectionTimer += Time.deltaTime;
        if (SelectionTimer >= SelectionTime)
        {
            SelectionTimer = 0;
            Cmd_RandomSelection();
        }
    }

    private void OnDestroy()
    {
        // 工坊中的提升只在本次有效
        foreach (LvUpInfo Info in RaisedList)
        {
            Info.NowLv--;
        }
        RaisedList.Clear();
    }

    /// <summary>
    /// 进入第RunID种工坊：以它的关卡数据为当前关卡（得分只记在内存里），载入它的场景
    /// </summary>
    public void Cmd_EnterWorkShop(int RunID)
    {
        QuestData_Calculator.Instance.SelectQuestData = WorkShopQuestDataList[RunID];
        QuestData_Calculator.Instance.SelectScoreInfo = new ScoreInfo { QuestNum = WorkShopQuestDataList[RunID].TrueQuestNum };
        QuestData_Calculator.Instance.NowPlayQuest = -1;

        SceneManager.LoadScene(WorkShopSceneIDList[RunID]);
    }

    /// <summary>
    /// 从未满级的升级项中随机选出至多SelectionCount个，交给面板
    /// </summary>
    public void Cmd_RandomSelection()
    {
        List<int> Able = new List<int>();
        foreach (int IDNum in LvUpIDNumList)
        {
            LvUpInfo Info = Cmd_ReturnLvUpInfo(IDNum);
            if (Info != null && Info.NowLv < Info.MaxLv)
            {
                Able.Add(IDNum);
            }
        }
        List<int> Selection = new List<int>();
        while (Able.Count > 0 && Selection.Count < SelectionCount)
        {
            int Pick = Random.Range(0, Able.Count);
            Selection.Add(Able[Pick]);
            Able.RemoveAt(Pick);
        }

        if (Selection.Count > 0)
        {
            LvUpPanel.Cmd_CreatSelection(Selection);
        }
    }

    /// <summary>
    /// 选中一个升级项：提升一级，并让升级组件重新读取等级
    /// </summary>
    public void Cmd_LvUpSelect(int IDNum)
    {
        LvUpInfo Info = Cmd_ReturnLvUpInfo(IDNum);
        Info.NowLv++;
        RaisedList.Add(Info);

        foreach (LvUpUnit Unit in LvUpUnitList)
        {
            Unit.Cmd_RefreshLvUpInfo();
        }
    }

    public LvUpInfo Cmd_ReturnLvUpInfo(int IDNum)
    {
        return QuestData_Calculator.Instance.LvUpInfoList.Find(Info => Info.IDNum == IDNum);
    }
}

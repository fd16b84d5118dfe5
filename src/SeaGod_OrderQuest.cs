using Item.SeaGod;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 海神订单任务：场上客人要的沙拉
/// Scene singleton: a quest panel counting the salads the guests in the lines still want. The
/// sea-god doctor calls Cmd_CreatQuest after turning orders into salads; the panel then shows
/// "海神任务：沙拉×N" and counts down as salads are served, hiding when none is left.
/// </summary>
public class SeaGod_OrderQuest : MonoBehaviour
{
    public static SeaGod_OrderQuest Instance;

    [Tooltip("任务面板")]
    public GameObject QuestUnit;
    [Tooltip("任务文字")]
    public Text Quest_Show;
    [Tooltip("还要的沙拉数")]
    public int SaladCount;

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
        QuestUnit.SetActive(false);
    }

    private void Update()
    {
        if (QuestUnit.activeSelf)
        {
            Cmd_CreatQuest();
        }
    }

    /// <summary>
    /// 重新统计任务：排队客人订单里的沙拉
    /// </summary>
    public void Cmd_CreatQuest()
    {
        SaladCount = 0;
        if (PlayerDataManager.Instance != null)
        {
            foreach (GameObject Guest in PlayerDataManager.Instance.GuestList)
            {
                GuestAction Action = Guest != null ? Guest.GetComponent<GuestAction>() : null;
                if (Action != null && !Action.OrderComplete)
                {
                    SaladCount += Action.GuestOrder.Info.FindAll((OrderInfo o) => o.OrderType == SeaGodOrderType.Salad).Count;
                }
            }
        }
        QuestUnit.SetActive(SaladCount > 0);
        Quest_Show.text = "海神任务：" + SeaGodOrderType.Salad + "×" + SaladCount;
    }
}

namespace Item.SeaGod
{
    /// <summary>
    /// The order types of the sea god's quests.
    /// </summary>
    public static class SeaGodOrderType
    {
        public const string Salad = "沙拉";
    }
}

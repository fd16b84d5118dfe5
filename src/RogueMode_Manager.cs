using UnityEngine;

/// <summary>
/// 无尽模式管理器
/// The Infinity run's score: TotalScore follows the takings collected in the run, and the rogue
/// result panel shows it as the total score.
/// </summary>
public class RogueMode_Manager : MonoBehaviour
{
    public static RogueMode_Manager Instance;

    [Tooltip("累计得分")]
    public int TotalScore;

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
        if (QuestEventManager.Instance != null)
        {
            TotalScore = QuestEventManager.Instance.QuestIncome_Now;
        }
    }
}

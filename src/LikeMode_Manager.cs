using UnityEngine;

/// <summary>
/// 集赞关卡的结算
/// Settlement of a like-mode level (QuestData.LikeMode). Lives, unserved orders, waste and the end
/// of the level work as in QuestData_GameFinishInfo, and the stars still come from the takings.
/// Each like the combo system sends (each rise of ComboManager.NowCombeCount) adds one to
/// NowCount. At the end the like panel gets FinishType 1 if the lives ran out (nothing is paid),
/// otherwise 0 with BaseValue = NowCount × InComingPerLike, which is paid out.
/// </summary>
public class LikeMode_Manager : QuestData_GameFinishInfo
{
    [Tooltip("获赞数")]
    public int NowCount;

    // 上一帧的连击数
    private int LastCombeCount;

    /// <summary>
    /// Called every frame by QuestData_GameFinishInfo.Update: counts the likes, then settles once
    /// when the level ends.
    /// </summary>
    public override void ScoreInfoConfirm()
    {
        // 连击数每升一次，就是收到一个赞
        if (ComboManager.Instance.NowCombeCount > LastCombeCount)
        {
            NowCount += ComboManager.Instance.NowCombeCount - LastCombeCount;
        }
        LastCombeCount = ComboManager.Instance.NowCombeCount;

        if (QuestEventManager.Instance.QuestStart == true && ScoreConfirm == false)
        {
            ScoreConfirm = true;
        }
        int FinishType = 0;
        bool GetScore = false;
        // 血量归零：失败
        if (PlayerHP <= 0)
        {
            QuestEventManager.Instance.QuestStart = false;
            FinishType = 1;
            GetScore = true;
        }
        // 时间到且客人都离开了
        if (QuestEventManager.Instance.QuestStart == false && PlayerDataManager.Instance.Guest_Grid.transform.childCount <= 0 && ScoreConfirm == true)
        {
            GetScore = true;
        }
        if (GetScore == false || BeenConfirmed == true)
        {
            return;
        }
        BeenConfirmed = true;

        int NowScore = 6;
        if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_1)
        {
            NowScore = 0;
        }
        else if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_2)
        {
            NowScore = 2;
        }
        else if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_3)
        {
            NowScore = 4;
        }
        if (QuestData_Calculator.Instance.SelectScoreInfo.Score < NowScore)
        {
            QuestData_Calculator.Instance.SelectScoreInfo.Score = NowScore;
        }
        if (NotClearCount <= 0)
        {
            QuestData_Calculator.Instance.SelectScoreInfo.CompleteOrder = true;
        }
        if (WasteCount <= 0)
        {
            QuestData_Calculator.Instance.SelectScoreInfo.NoWaste = true;
        }

        Time.timeScale = 0f;
        GameObject NowResult = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
        QuestData_GameFinishPanel_Like FinishPanel = NowResult.GetComponent<QuestData_GameFinishPanel_Like>();
        FinishPanel.LikeManager = this;
        FinishPanel.FinishType = FinishType;
        if (FinishType == 0)
        {
            FinishPanel.BaseValue = NowCount * FinishPanel.InComingPerLike;
            QuestData_Calculator.Instance.Coin += FinishPanel.BaseValue;
        }
        QuestData_Calculator.Instance.Cmd_SaveScoreData();

        QuestEventManager.Instance.QuestFinish = true;
    }
}

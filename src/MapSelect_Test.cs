/*
 * For the current map and play mode, sets every quest's score to 6 with both flags set, and raises
 * each unfinished upgrade item of that map to its max level while adding the matching experience
 * to its character. It then loads QuestScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

public class MapSelect_Test : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void Cmd_UnlockQuestData()
    {
        foreach(QuestData Chapter in QuestData_Calculator.Instance.AllQuestData)
        {
            if(Chapter.MapMode == QuestData_Calculator.Instance.NowPlayMap && Chapter.PlayMode == QuestData_Calculator.Instance.NowPlayMode)
            {
                ScoreInfo CurrectScore = QuestData_Calculator.Instance.Cmd_FindCurrectScore(Chapter.TrueQuestNum);
                CurrectScore.Score = 6;
                CurrectScore.NoWaste = true;
                CurrectScore.CompleteOrder = true;
            }
        }

        foreach(LvUpInfo Info in QuestData_Calculator.Instance.LvUpInfoList)
        {
            if(Info.UnlcokMap == QuestData_Calculator.Instance.NowPlayMap && Info.NowLv < Info.MaxLv)
            {
                // The first character whose Type matches receives all the experience added below.
                LvUpCharacterInfo CurrectMochaInfo = null;
                foreach(LvUpCharacterInfo Character in QuestData_Calculator.Instance.CharacterInfoList)
                {
                    if (Character.Type == Info.Type)
                    {
                        CurrectMochaInfo = Character;
                        break;
                    }
                }

                while (Info.NowLv < Info.MaxLv)
                {
                    // The cost doubles per current level: Cost_Base 10 at NowLv 2 gives 40, unless
                    // NameLvInfoList has a nonzero SpecialValue for that level, which replaces it.
                    int MochaExp = Info.Cost_Base;
                    for (int i = 0; i < Info.NowLv; i++)
                    {
                        MochaExp *= 2;
                    }

                    // 搜索对应等级的特殊值，若存在，则替换原内容
                    foreach (var NameInfo in Info.NameLvInfoList)
                    {
                        if (NameInfo.Lv == Info.NowLv && NameInfo.SpecialValue != 0)
                        {
                            MochaExp = NameInfo.SpecialValue;
                            break;
                        }
                    }

                    // The level rises only after the cost is computed, so each cost uses the level
                    // being left.
                    Info.NowLv += 1;
                    CurrectMochaInfo.NowExp += MochaExp;
                }
            }
        }

        SceneManager.LoadScene("QuestScene");
    }
}

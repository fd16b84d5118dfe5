/*
 * Whenever a QuestEventManager exists and reports QuestFinish, resets the static DiamondCount,
 * which is shared by every instance and caller, to zero.
 */
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExtraAction_PatrickStar : MonoBehaviour
{
    [Tooltip("钻石计数")]

    public static int DiamondCount;


    void Update()
    {
        #region 额外奖励_刷新

        if (QuestEventManager.Instance != null)
        {

            if (QuestEventManager.Instance.QuestFinish == true && DiamondCount > 0)
            {
                DiamondCount = 0;
            }
        }
        #endregion
    }
}

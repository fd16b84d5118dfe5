/*
 * Lets a button switch the shared play mode in QuestData_Calculator, but only once every quest
 * belonging to a lower play mode has a score of at least 2. Start runs the unlock check once and
 * hides the lock mark when it passes. Update replays the selected or default animation each frame
 * by comparing NowPlayMode with this button's PlayMode. Cmd_ChangePlayMode writes the new mode and
 * asks the map manager to refresh its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestData_ChangePlayMode : MonoBehaviour
{
    [Tooltip("引用关卡按钮生成器")] public MapSelect_Manager Manager;
    [Tooltip("游戏模式")] public int PlayMode;
    [Tooltip("此游戏模式是否已解锁")] public bool PlayModeUnlock;
    [Header("UI相关")]
    [Tooltip("能否选取的标志")] public Image LockMark;
    [Tooltip("选取状态显示")] public Image Select_Show;
    public Animator Select_Ani;

    // Start is called before the first frame update
    void Start()
    {
        Cmd_UnlockConfirm();

        LockMark.enabled = true;
        if(PlayModeUnlock == true) { LockMark.enabled = false; }
    }

    // Update is called once per frame
    void Update()
    {
        if(QuestData_Calculator.Instance.NowPlayMode == PlayMode) { Select_Ani.Play("模式选择_选中"); }
        else { Select_Ani.Play("模式选择_默认"); }
    }

    /// <summary>
    /// Starts unlocked and clears the flag at the first lower-mode quest whose score entry is
    /// missing or below 2. For example, with PlayMode 2, quests in modes 0 and 1 are checked and
    /// quests in mode 2 or higher are ignored. A mode with no quests below it stays unlocked.
    /// </summary>
    public void Cmd_UnlockConfirm() 
    {
        PlayModeUnlock = true;
        foreach (QuestData Quest in QuestData_Calculator.Instance.AllQuestData) 
        {
            if(Quest.PlayMode < PlayMode)
            {
                ScoreInfo Score = QuestData_Calculator.Instance.Cmd_FindCurrectScore(Quest.TrueQuestNum);

                if (Score == null) 
                {
                    Debug.LogError("没有对应关卡的得分数据！请排查！关卡ID：" + Quest.TrueQuestNum.ToString());
                    PlayModeUnlock = false;
                    return;
                }

                if (Score.Score < 2)
                {
                    PlayModeUnlock = false;
                    return;
                }              
            }
        }
    }

    public void Cmd_ChangePlayMode()
    {
        // Skipping a mode that is already current avoids a needless map refresh.
        if (PlayModeUnlock == true && QuestData_Calculator.Instance.NowPlayMode != PlayMode) 
        {
            QuestData_Calculator.Instance.NowPlayMode = PlayMode;
            Manager.Cmd_RefreshMapStatus();
        }
    }
}

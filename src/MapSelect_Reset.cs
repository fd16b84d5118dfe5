/*
 * On Start, clears the selected quest to -1; a button handler clears the selected area to -1 in
 * QuestData_Calculator.
 */
using UnityEngine;


public class MapSelect_Reset : MonoBehaviour
{
    void Start()
    {
        Cmd_ResetQuestSelect();

    }

    void Update()
    {

    }

    // 重置关卡ID
    public void Cmd_ResetQuestSelect()
    {
        QuestData_Calculator.Instance.NowPlayQuest = -1;
    }

    public void Cmd_ButtonDown_ResetAreaSelect()
    {
        QuestData_Calculator.Instance.NowPlayMap = -1;
    }
}

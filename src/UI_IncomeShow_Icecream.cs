/*
 * Copies the level's current coin income and medal income from IceQuestEventManager into two text
 * fields every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冰淇淋关卡收入总计显示
/// </summary>
public class UI_IncomeShow_Icecream : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public IceQuestEventManager QuestManager;

    [Tooltip("当前收入")]
    public Text Value_Show;

    [Tooltip("当前勋章收入")]
    public Text Medal_Show;

    // Update is called once per frame
    void Update()
    {
        Value_Show.text = QuestManager.QuestIncome_Now.ToString();
        Medal_Show.text = QuestManager.QuestIncome_Medal.ToString();
    }
}

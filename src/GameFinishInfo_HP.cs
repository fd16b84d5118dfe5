using UnityEngine;

/// <summary>
/// 血量图标：第HP颗心，管理器的血量低于HP时显示失去状态
/// One life icon made by a settlement script, which sets HP (1-based) and its own reference. Each
/// frame the icon compares HP with its manager's PlayerHP.
/// </summary>
public class GameFinishInfo_HP : MonoBehaviour
{
    [Tooltip("普通关卡的结算管理器")]
    public QuestData_GameFinishInfo Manager_N;
    [Tooltip("冰淇淋关卡的结算管理器")]
    public QuestData_GameFinishInfo_Ice Manager_I;
    [Tooltip("无尽模式的结算管理器")]
    public QuestData_GameFinishInfo_Rogue Manager_R;
    [Tooltip("小费关卡的结算管理器")]
    public QuestData_GameFinishInfo_Tip Manager_T;
    [Tooltip("这是第几颗心")]
    public int HP;
    [Tooltip("有血时显示的物体")]
    public GameObject HP_Full;
    [Tooltip("失去时显示的物体")]
    public GameObject HP_Lost;

    private void Update()
    {
        bool Alive = HP <= Cmd_ReturnPlayerHP();
        if (HP_Full != null && HP_Full.activeSelf != Alive)
        {
            HP_Full.SetActive(Alive);
        }
        if (HP_Lost != null && HP_Lost.activeSelf == Alive)
        {
            HP_Lost.SetActive(!Alive);
        }
    }

    /// <summary>
    /// 管理器当前的血量
    /// </summary>
    public int Cmd_ReturnPlayerHP()
    {
        if (Manager_N != null)
        {
            return Manager_N.PlayerHP;
        }
        if (Manager_T != null)
        {
            return Manager_T.PlayerHP;
        }
        if (Manager_R != null)
        {
            return Manager_R.PlayerHP;
        }
        if (Manager_I != null)
        {
            return Manager_I.PlayerHP;
        }
        return HP;
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 以工作进度之名义
/// </summary>
public class WorkShop_LvUpPanel_RandomSelect : MonoBehaviour
{
    #region 面板关联相关
    [Tooltip("引用工坊管理器")]
    public WorkShop_Manager Manager;
    #endregion

    /// <summary>
    /// 选项预制体
    /// </summary>
    public GameObject Selection_Prefab;
    public GameObject Selection_Grid;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 创建选项
    /// </summary>
    public void Cmd_CreatSelection(List<int> Selection) 
    {
        //先清空
        for (int i = Selection_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Destroy takes effect at the end of the frame, so the old options still count as
            // children until then.
            Destroy(Selection_Grid.transform.GetChild(i).gameObject);
        }

        //创建具体间距
        foreach (int IDNum in Selection)
        {
            // One option is created per list entry, showing its upgrade and the level it leads
            // to; clicking it picks that upgrade. An empty list leaves the grid empty but still
            // pauses, and timeScale 0 halts everything driven by Time.deltaTime.
            GameObject inst = Instantiate(Selection_Prefab, Selection_Grid.transform);
            LvUpInfo Info = Manager.Cmd_ReturnLvUpInfo(IDNum);
            inst.name = Selection_Prefab.name + "_" + Info.ID;
            inst.GetComponentInChildren<Text>().text = Info.ID + " Lv" + (Info.NowLv + 1);
            inst.GetComponent<Button>().onClick.AddListener(() => Cmd_ButtonDown_Select(IDNum));
        }

        //最后暂停游戏
        Time.timeScale = 0;
    }

    /// <summary>
    /// 选择选项：清空选项，恢复游戏，提升对应的升级项
    /// </summary>
    public void Cmd_ButtonDown_Select(int Selection)
    {
        for (int i = Selection_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(Selection_Grid.transform.GetChild(i).gameObject);
        }

        Time.timeScale = 1;
        Manager.Cmd_LvUpSelect(Selection);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 货架：做好的菜品放在这里等待上菜
/// The shelf that finished dishes are put on. Each ShelveData is one grid with room for MaxCount
/// dishes; a dish is a child of its grid.
/// </summary>
public class ShelvesManager : MonoBehaviour
{
    [Tooltip("货架格子列表")]
    public List<ShelveData> ShelveList = new List<ShelveData>();

    /// <summary>
    /// 返回第一个还有空位的格子，没有则返回空
    /// </summary>
    public ShelveData Cmd_ReturnEmptyShelve()
    {
        foreach (ShelveData Shelve in ShelveList)
        {
            if (Shelve.Icon_Grid != null && Shelve.Icon_Grid.transform.childCount < Shelve.MaxCount)
            {
                return Shelve;
            }
        }
        return null;
    }
}

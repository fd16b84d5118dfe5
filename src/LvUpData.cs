/*
 * Holds the upgrade items and the coin count as a single shared instance and saves them as JSON.
 * Awake builds the save path and loads the data. Loading copies each saved level onto the item
 * with the same IDNum. Saving writes every item's IDNum and level, plus the coin count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class SaveData_Ice
{
    public int CoinCount; // 货币量
    public List<LvUpSave> LvUpSaveList; // 升级数据列表
}



public class LvUpData : MonoBehaviour
{
    public static LvUpData Instance;
    [Tooltip("升级项列表")]
    public List<LvUpInfo> LvUpInfoList;
    [Tooltip("货币数量")]
    public int  CoinCount;
    // 定义存储路径
    private string SaveFilePath;

    public bool AutoOpenPanel;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            // A second instance removes only this component, not its GameObject, and skips
            // loading.
            Destroy(this);
            return;
        }
        else
        {
            Instance = this;
        }

        // 初始化存储路径
        SaveFilePath = Path.Combine(Application.persistentDataPath, "Save", "LvUpData.json");
        LoadLvUpData();
    }

    public void LoadLvUpData()
    {
        if (File.Exists(SaveFilePath))
        {
            string jsonContent = File.ReadAllText(SaveFilePath);
            SaveData_Ice saveData = JsonUtility.FromJson<SaveData_Ice>(jsonContent);

            // 更新货币量
            CoinCount = saveData.CoinCount;

            // 更新升级信息
            foreach (var save in saveData.LvUpSaveList)
            {
                // Saved entries without a matching IDNum are skipped, and items missing from the
                // save keep their inspector defaults.
                LvUpInfo matchingLvUpInfo = LvUpInfoList.Find(x => x.IDNum == save.IDNum);
                if (matchingLvUpInfo != null)
                {
                    matchingLvUpInfo.NowLv = save.NowLv;
                    matchingLvUpInfo.NowCost = matchingLvUpInfo.GetNowCost();
                }
            }

            Debug.Log($"升级数据已从 {SaveFilePath} 加载");
        }
        else
        {
            Debug.LogWarning("未找到存档文件，使用默认数据");
            // With no file, the current defaults are written at once, so the next load finds one.
            SaveLvUpData();
        }
    }
    //目前储存包含了货币
    public void SaveLvUpData()
    {
        SaveData_Ice saveData = new SaveData_Ice
        {
            CoinCount = CoinCount,
            LvUpSaveList = new List<LvUpSave>()
        };

        // Only IDNum and NowLv are stored for each item; loading recomputes NowCost from the
        // level.
        foreach (LvUpInfo info in LvUpInfoList)
        {
            saveData.LvUpSaveList.Add(new LvUpSave
            {
                IDNum = info.IDNum,
                NowLv = info.NowLv
            });
        }

        string jsonContent = JsonUtility.ToJson(saveData, true);

        // 确保目录存在
        string directoryPath = Path.GetDirectoryName(SaveFilePath);
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        // 保存文件
        File.WriteAllText(SaveFilePath, jsonContent);

        Debug.Log($"升级数据已保存至: {SaveFilePath}");
    }






    public LvUpInfo Cmd_ReturnCurrectLvUpInfo(string InfoID){

        // Looks items up by the string ID, not by IDNum, and returns null when nothing matches.
        return LvUpInfoList.Find(info => info.ID == InfoID);

    }
    






}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Save file layout of the main game: coins, the best result of every level, the level of every
/// upgrade and the experience of every character.
/// </summary>
[Serializable]
public class SaveData_Quest
{
    public int Coin; // 货币量
    public List<ScoreInfo> ScoreSaveList; // 关卡得分列表
    public List<LvUpSave> LvUpSaveList; // 升级数据列表
    public List<LvUpCharacterInfo> CharacterSaveList; // 角色经验列表
}

/// <summary>
/// Progress hub kept across scenes: the chosen map, mode and level, all level data and scores,
/// the upgrades, the coins. Loads its JSON save in Awake and writes it in Cmd_SaveScoreData.
/// </summary>
public class QuestData_Calculator : MonoBehaviour
{
    public static QuestData_Calculator Instance;

    [Header("当前选择————————————————————")]
    [Tooltip("当前游玩的关卡序号（关卡图标在网格中的位置），-1为未选择")]
    public int NowPlayQuest = -1;
    [Tooltip("当前选择的地图ID，-1为未选择")]
    public int NowPlayMap = -1;
    [Tooltip("当前选择的游戏模式（难度页签）")]
    public int NowPlayMode;
    [Tooltip("选择关卡时的游戏模式")]
    public int PlayMode;
    [Tooltip("玩家模式：1为金哥模式")]
    public int PlayerMode;
    [Tooltip("是否强化：为假时小费目标减半")]
    public bool PowerUp;

    // 选中的关卡与得分：引用 AllQuestData / AllScoreInfo 中的元素，不单独序列化
    [NonSerialized]
    public QuestData SelectQuestData;
    [NonSerialized]
    public ScoreInfo SelectScoreInfo;

    [Header("存档数据————————————————————")]
    [Tooltip("货币数量")]
    public int Coin;
    [Tooltip("所有关卡数据")]
    public List<QuestData> AllQuestData = new List<QuestData>();
    [Tooltip("所有关卡的得分数据")]
    public List<ScoreInfo> AllScoreInfo = new List<ScoreInfo>();
    [Tooltip("所有升级项")]
    public List<LvUpInfo> LvUpInfoList = new List<LvUpInfo>();
    [Tooltip("所有角色的经验")]
    public List<LvUpCharacterInfo> CharacterInfoList = new List<LvUpCharacterInfo>();
    [Tooltip("所有顾客类型的解锁信息")]
    public List<GuestTypeInfo> AllGuestInfo = new List<GuestTypeInfo>();

    // 存储路径
    private string SaveFilePath;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            // Only the duplicate component is destroyed; the kept instance carries the progress.
            Destroy(this);
            return;
        }
        Instance = this;
        // 跨场景保留
        DontDestroyOnLoad(gameObject);

        SaveFilePath = Path.Combine(Application.persistentDataPath, "Save", "QuestData.json");
        // Loaded in Awake, so every Start in the first scene already sees the saved progress.
        Cmd_LoadScoreData();
    }

    public void Cmd_LoadScoreData()
    {
        if (File.Exists(SaveFilePath))
        {
            string jsonContent = File.ReadAllText(SaveFilePath);
            SaveData_Quest saveData = JsonUtility.FromJson<SaveData_Quest>(jsonContent);

            // 更新货币量
            Coin = saveData.Coin;

            // Entries are matched by key; saved entries with no match are skipped, and entries
            // missing from the save keep their inspector values.
            if (saveData.ScoreSaveList != null)
            {
                foreach (ScoreInfo save in saveData.ScoreSaveList)
                {
                    ScoreInfo matchingScore = AllScoreInfo.Find(x => x.QuestNum == save.QuestNum);
                    if (matchingScore != null)
                    {
                        matchingScore.Score = save.Score;
                        matchingScore.NoWaste = save.NoWaste;
                        matchingScore.CompleteOrder = save.CompleteOrder;
                    }
                }
            }

            if (saveData.LvUpSaveList != null)
            {
                foreach (LvUpSave save in saveData.LvUpSaveList)
                {
                    LvUpInfo matchingLvUpInfo = LvUpInfoList.Find(x => x.IDNum == save.IDNum);
                    if (matchingLvUpInfo != null)
                    {
                        matchingLvUpInfo.NowLv = save.NowLv;
                        // NowCost is recomputed because only NowLv is stored.
                        matchingLvUpInfo.NowCost = matchingLvUpInfo.GetNowCost();
                    }
                }
            }

            if (saveData.CharacterSaveList != null)
            {
                foreach (LvUpCharacterInfo save in saveData.CharacterSaveList)
                {
                    LvUpCharacterInfo matchingCharacter = CharacterInfoList.Find(x => x.Type == save.Type);
                    if (matchingCharacter != null)
                    {
                        matchingCharacter.NowExp = save.NowExp;
                    }
                }
            }

            Debug.Log($"关卡数据已从 {SaveFilePath} 加载");
        }
        else
        {
            Debug.LogWarning("未找到关卡存档文件，使用默认数据");
            // On first run the default data is written straight away.
            Cmd_SaveScoreData();
        }
    }

    public void Cmd_SaveScoreData()
    {
        SaveData_Quest saveData = new SaveData_Quest
        {
            Coin = Coin,
            ScoreSaveList = new List<ScoreInfo>(),
            LvUpSaveList = new List<LvUpSave>(),
            CharacterSaveList = new List<LvUpCharacterInfo>()
        };

        foreach (ScoreInfo info in AllScoreInfo)
        {
            saveData.ScoreSaveList.Add(new ScoreInfo
            {
                QuestNum = info.QuestNum,
                Score = info.Score,
                NoWaste = info.NoWaste,
                CompleteOrder = info.CompleteOrder
            });
        }

        foreach (LvUpInfo info in LvUpInfoList)
        {
            saveData.LvUpSaveList.Add(new LvUpSave
            {
                IDNum = info.IDNum,
                NowLv = info.NowLv
            });
        }

        foreach (LvUpCharacterInfo info in CharacterInfoList)
        {
            saveData.CharacterSaveList.Add(new LvUpCharacterInfo
            {
                Type = info.Type,
                NowExp = info.NowExp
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

        Debug.Log($"关卡数据已保存至: {SaveFilePath}");
    }

    /// <summary>
    /// The score record of a level by its TrueQuestNum, or null if it has none.
    /// </summary>
    public ScoreInfo Cmd_FindCurrectScore(int TrueQuestNum)
    {
        foreach (ScoreInfo Info in AllScoreInfo)
        {
            if (Info.QuestNum == TrueQuestNum)
            {
                return Info;
            }
        }
        return null;
    }

    public LvUpInfo Cmd_ReturnCurrectLvUpInfo(string InfoID)
    {
        // Looks up by the string ID; returns null if nothing matches.
        return LvUpInfoList.Find(info => info.ID == InfoID);
    }
}

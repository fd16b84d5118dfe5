using UnityEngine;

/// <summary>
/// 关卡升级项：喜歌的客人出现频率变高
/// </summary>
public class LvUp_IcecreamCombine_FavorTimer : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    /// <summary>
    /// Holds the same level fields as the other upgrade nodes but applies no effect in this class.
    /// </summary>
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("升级项关联部分————————————————")]
    [Tooltip("测试模式")]
    public bool Test;
    [Tooltip("测试等级")]
    public int TestLv;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's loot, kept across scenes: candy and China-coin totals, the skin each guest type
/// wears and the skins' skills.
/// </summary>
public class LootManager : MonoBehaviour
{
    public static LootManager Instance;

    [Header("货币————————————————————")]
    [Tooltip("糖果数量")]
    public int CandyCount;
    [Tooltip("中国币数量")]
    public int ChinaCoinCount;

    [Header("皮肤————————————————————")]
    [Tooltip("各顾客类型当前使用的皮肤")]
    public List<GuestSkinInfo> GuestSkinList = new List<GuestSkinInfo>();
    [Tooltip("拥有的皮肤及其技能")]
    public List<SkinInfo> SkinList = new List<SkinInfo>();

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        // 跨场景保留
        DontDestroyOnLoad(gameObject);
    }
}

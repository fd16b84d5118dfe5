using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局仓库：场景里所有仓库的登记表，以及共用的音效播放器
/// Scene singleton. Every EventUnit_Inventory registers itself here in Start and leaves in
/// OnDestroy, so InventoryList is the list of all stations and finished dishes in the scene.
/// </summary>
public class GlobalInventory : MonoBehaviour
{
    public static GlobalInventory Instance;

    [Tooltip("音效播放器")]
    public AudioSource SoundEffectPlayer;
    [Tooltip("语音播放器")]
    public AudioSource SpeakEffectPlayer;
    [Tooltip("场景中所有的仓库")]
    public List<EventUnit_Inventory> InventoryList = new List<EventUnit_Inventory>();

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    public void Cmd_AddInventory(EventUnit_Inventory Inventory)
    {
        if (Inventory != null && !InventoryList.Contains(Inventory))
        {
            InventoryList.Add(Inventory);
        }
    }

    public void Cmd_RemoveInventory(EventUnit_Inventory Inventory)
    {
        InventoryList.Remove(Inventory);
    }
}

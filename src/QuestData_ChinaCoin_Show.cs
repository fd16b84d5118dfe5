using UnityEngine;
using UnityEngine.UI;

public class QuestData_ChinaCoin_Show : MonoBehaviour
{
    [Tooltip("货币数量显示")] public Text ChinaCoin_Show;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so the label tracks LootManager's total without an event.
        ChinaCoin_Show.text = LootManager.Instance.ChinaCoinCount.ToString();
    }
}

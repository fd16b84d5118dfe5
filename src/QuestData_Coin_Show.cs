using UnityEngine;
using UnityEngine.UI;

public class QuestData_Coin_Show : MonoBehaviour
{
    [Tooltip("货币数量显示")] public Text Coin_Show;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame. Coins come from QuestData_Calculator, not LootManager like the other
        // totals.
        Coin_Show.text = QuestData_Calculator.Instance.Coin.ToString();
    }
}

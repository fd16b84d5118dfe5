using UnityEngine;
using UnityEngine.UI;

public class QuestData_Candy_Show : MonoBehaviour
{
    [Tooltip("货币数量显示")] public Text Candy_Show;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so the label follows any change to the candy total without an event.
        Candy_Show.text = LootManager.Instance.CandyCount.ToString();
    }
}

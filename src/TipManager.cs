using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that shows one tip text for TipTime seconds.
/// </summary>
public class TipManager : MonoBehaviour
{
    public static TipManager Instance;
    public  float   TipTime;
    private float  Timer;
    [SerializeField]
    private Text TipText;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        else
        {
            Instance = this;
        }
        Timer = 0;
        this.TipText.gameObject.SetActive(false);
    }

    void Update()
    {
        // The tip is shown from Update, so it appears on the first frame after Cmd_TipActive runs.
        if (Timer>0){

            if (!this.TipText.gameObject.activeSelf)
            {
                this.TipText.gameObject.SetActive(true);
            }

            // Unscaled time, so a tip also goes away while the game is paused (the ice upgrade
            // panel after the day ends).
            Timer -= Time.unscaledDeltaTime;
            
            if (Timer<=0){

                this.TipText.gameObject.SetActive(false);
            }
        }
    }


	public void Cmd_TipActive(string tipWord){

        TipText.text = tipWord;
        // A new tip replaces the text and restarts the full timer.
        this.Timer = TipTime;

    }
}

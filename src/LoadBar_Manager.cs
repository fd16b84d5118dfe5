using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading bar shown when a scene opens: fills over LoadTime, then hides its panel and clears
/// NowLoading, which the map screen waits for before its entry animation.
/// </summary>
public class LoadBar_Manager : MonoBehaviour
{
    public static LoadBar_Manager Instance;

    [Tooltip("是否正在加载")]
    public bool NowLoading = true;
    [Tooltip("加载时间")]
    public float LoadTime = 1f;
    [Tooltip("加载计时器")]
    public float LoadTimer;

    [Header("UI表现信息————————————————————")]
    [Tooltip("加载界面")]
    public GameObject LoadPanel;
    [Tooltip("加载进度条")]
    public Image LoadBar;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        NowLoading = true;
        LoadTimer = 0;
        if (LoadPanel != null) { LoadPanel.SetActive(true); }
        if (LoadBar != null) { LoadBar.fillAmount = 0; }
    }

    void Update()
    {
        if (NowLoading == false)
        {
            return;
        }

        // Unscaled, so the bar still runs if a scene is entered while the game is paused.
        LoadTimer += Time.unscaledDeltaTime;
        float Rate = LoadTime > 0 ? Mathf.Clamp01(LoadTimer / LoadTime) : 1f;
        if (LoadBar != null) { LoadBar.fillAmount = Rate; }

        if (Rate >= 1f)
        {
            NowLoading = false;
            if (LoadPanel != null) { LoadPanel.SetActive(false); }
        }
    }
}

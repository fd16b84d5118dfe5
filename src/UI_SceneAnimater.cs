using UnityEngine;

/// <summary>
/// 场景动画：整个场景的动画（例如 场景_震动）
/// </summary>
public class UI_SceneAnimater : MonoBehaviour
{
    public static UI_SceneAnimater Instance;

    [Tooltip("场景的动画机")]
    public Animator SceneAnimator;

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

    /// <summary>
    /// 播放场景动画
    /// </summary>
    public void Cmd_PlayAni(string AniName)
    {
        if (SceneAnimator != null)
        {
            SceneAnimator.Play(AniName);
        }
    }
}

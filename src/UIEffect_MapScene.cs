using UnityEngine;

/// <summary>
/// Leaving the map for level select: Cmd_EnterQuestScene shows the cover, counts EnterTimer down,
/// then changes to "QuestScene". EnterTimer above 0 means a change is under way.
/// </summary>
public class UIEffect_MapScene : MonoBehaviour
{
    [Tooltip("进入关卡选择的过场时间")]
    public float EnterTime = 0.5f;
    [Tooltip("过场计时器：大于0时正在进入关卡选择")]
    public float EnterTimer;
    [Tooltip("过场遮罩（可不设置）")]
    public GameObject EnterMask;
    [Tooltip("场景切换组件")]
    public GC_ChangeScene ChangeSceneUnit;

    // 是否已经开始进入关卡选择
    private bool Entering;

    void Start()
    {
        if (EnterMask != null) { EnterMask.SetActive(false); }
    }

    void Update()
    {
        if (Entering == false || EnterTimer <= 0)
        {
            return;
        }

        EnterTimer -= Time.deltaTime;
        if (EnterTimer <= 0)
        {
            Cmd_ChangeToQuestScene();
        }
    }

    public void Cmd_EnterQuestScene()
    {
        // Only the first call counts; the scene is about to change.
        if (Entering == true)
        {
            return;
        }
        Entering = true;
        if (EnterMask != null) { EnterMask.SetActive(true); }

        EnterTimer = EnterTime;
        if (EnterTimer <= 0)
        {
            Cmd_ChangeToQuestScene();
        }
    }

    private void Cmd_ChangeToQuestScene()
    {
        EnterTimer = 0;
        ChangeSceneUnit.SceneID = "QuestScene";
        ChangeSceneUnit.Cmd_ChangeScene();
    }
}

using UnityEngine;

/// <summary>
/// Quest-only guest. It disables itself when there is no QuestEventManager.
/// </summary>
public class GuestAction_Cooker_WS : MonoBehaviour
{
    public GuestAction Action;

    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Cooker CurrectSpine;

    [Tooltip("额外给几个")]
    public int ExtraCount;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Adds ExtraCount on top of Count; for example, 2 plus 1 gives 3. It plays the skill animation
    /// first.
    /// </summary>
    public void Cmd_GetIceCtream(int Count)
    {
        CurrectSpine.Cmd_SkillActive();

        SandyItemManager.Instance.Cmd_AddItem("冰淇淋", Count + ExtraCount, this.gameObject);
    }
}

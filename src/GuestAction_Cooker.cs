using UnityEngine;

/// <summary>
/// Quest-only guest that hands out ice creams. Without a QuestEventManager it disables itself.
/// </summary>
public class GuestAction_Cooker : MonoBehaviour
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
    /// Gives Count plus ExtraCount items; for example, 2 with ExtraCount 1 gives 3. It also plays
    /// the skill animation.
    /// </summary>
    public void Cmd_GetIceCtream(int Count)
    {
        CurrectSpine.Cmd_SkillActive();

        SandyItemManager.Instance.Cmd_AddItem("冰淇淋", Count + ExtraCount, this.gameObject);
    }
}

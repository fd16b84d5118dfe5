using UnityEngine;

/// <summary>
/// 珊迪：照看本关的客人
/// Sits on the guest area, so every guest (and its Spine object) is inside it and finds it with
/// GetComponentInParent. A guest skin's skill 7 sets SkinSkill01_Lv; SandyItemManager then adds
/// that many extra items to every gift a guest inside it hands over.
/// </summary>
public class GuestAction_Sandy : MonoBehaviour
{
    [Tooltip("皮肤技能01的等级：送道具时额外多给的数量")]
    public int SkinSkill01_Lv;
}

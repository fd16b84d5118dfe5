using UnityEngine;

/// <summary>
/// 拖放目标标记：松手时按TargetID认出落在了什么上面
/// A drop-target tag read by the drag handlers from the object under the pointer: "冰淇淋库" is a
/// tub a flavour can be dropped on, a guest's ID starts with its area's ID, the bin's with "垃圾桶".
/// </summary>
public class ButtonTarget : MonoBehaviour
{
    [Tooltip("目标ID")]
    public string TargetID;
}

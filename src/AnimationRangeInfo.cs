using UnityEngine;

/// <summary>
/// 动画范围信息：飞行图标、特效等动画物体的父物体
/// Copies the Inspector's grid into the static Animation_Grid in Awake, so effects can be put
/// under it without holding a reference (the same pattern as CoinRangeInfo).
/// </summary>
public class AnimationRangeInfo : MonoBehaviour
{
    [Tooltip("动画物体存储网格")]
    public GameObject Animation_Grid_Set;
    public static GameObject Animation_Grid;

    private void Awake()
    {
        Animation_Grid = Animation_Grid_Set;
    }
}

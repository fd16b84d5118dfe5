using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物品飞行动画：从StartPos飞到EndPos，用时MoveTime，到达后回到缓存池
/// The pooled flying icon ("Prefab/移动动画元件"). Whoever takes it from the pool sets StartPos,
/// EndPos, IconArt's sprite and MoveTime; it then flies and, on arrival, goes back to the pool
/// (which deactivates it: that is what a collected coin waits for).
/// </summary>
public class UI_ItemMoveAction : MonoBehaviour
{
    [Tooltip("起点物体")]
    public GameObject StartPos;
    [Tooltip("终点物体")]
    public GameObject EndPos;
    [Tooltip("图标图片")]
    public Image IconArt;
    [Tooltip("飞行时间")]
    public float MoveTime = 0.2f;
    [Tooltip("飞行计时器")]
    public float MoveTimer;
    [Tooltip("所属的缓存池路径")]
    public string PoolPath = "Prefab/移动动画元件";

    private Vector3 FromPosition;

    private void Update()
    {
        if (MoveTimer <= 0)
        {
            // 新一次飞行：记下起点
            FromPosition = StartPos != null ? StartPos.transform.position : transform.position;
        }
        MoveTimer += Time.deltaTime;
        Vector3 ToPosition = EndPos != null ? EndPos.transform.position : FromPosition;
        transform.position = Vector3.Lerp(FromPosition, ToPosition, MoveTimer / Mathf.Max(MoveTime, 0.01f));

        if (MoveTimer >= MoveTime)
        {
            MoveTimer = 0;
            StartPos = null;
            EndPos = null;
            BufferPoolManager.GetInstance().pushObj(PoolPath, this.gameObject);
        }
    }
}

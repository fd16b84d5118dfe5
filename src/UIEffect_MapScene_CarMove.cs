using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map car: Cmd_MoveRateConfirm(n) drives it from where it is to MovePoints[n] over MoveTime.
/// ChangePoint is true while it drives.
/// </summary>
public class UIEffect_MapScene_CarMove : MonoBehaviour
{
    [Tooltip("小车UI坐标模块")]
    public RectTransform CarRect;
    [Tooltip("小车停靠点（UI坐标）")]
    public List<Vector2> MovePoints = new List<Vector2>();
    [Tooltip("每段移动时间")]
    public float MoveTime = 1f;

    [Tooltip("是否正在移动")]
    public bool ChangePoint;
    [Tooltip("当前（或正在前往的）停靠点，-1为未停靠")]
    public int NowPoint = -1;

    [Tooltip("移动计时器")]
    public float MoveTimer;
    private Vector2 StartPos;
    private Vector2 EndPos;

    void Update()
    {
        if (ChangePoint == false)
        {
            return;
        }

        MoveTimer += Time.deltaTime;
        CarRect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, MoveTimer / MoveTime);
        if (MoveTimer >= MoveTime)
        {
            // 到达停靠点
            CarRect.anchoredPosition = EndPos;
            ChangePoint = false;
        }
    }

    public void Cmd_MoveRateConfirm(int Point)
    {
        if (Point < 0 || Point >= MovePoints.Count)
        {
            Debug.LogError("没有对应的小车停靠点！停靠点：" + Point);
            return;
        }

        NowPoint = Point;
        StartPos = CarRect.anchoredPosition;
        EndPos = MovePoints[Point];
        MoveTimer = 0;

        if (MoveTime <= 0)
        {
            CarRect.anchoredPosition = EndPos;
            ChangePoint = false;
            return;
        }
        ChangePoint = true;
    }
}

/*
 * In Start the component disables itself when no quest event manager exists and otherwise zeroes
 * its timer. Its Update is empty, so it has no per-frame behaviour.
 */
using UnityEngine;

public class GuestAction_Doctor_WS : MonoBehaviour
{
    public GuestAction Action;

    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Doctor CurrectSpine;

    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;

    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;

    public float TrueActiveRate;

    public bool Active;

    //检测迭代的时间
    float ConfirmTimer;

    //手动确认点单的数量
    public int NowOrderCount;

    public float ConfirmTime = 0.2f;

    float ResetConfirmTimer;
    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            // Disabling the component stops Unity from calling Update on it.
            this.enabled = false;
            return;
        }

        //时间计算器
        ConfirmTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Tip : MonoBehaviour
{
    [Tooltip("获取客人的计时器")]
    public GuestAction_UI_Timer GuestTimer;
    [Tooltip("糖果图标")]
    public GameObject Icon;
    public List<Vector2> RangePos;

    void Start()
    {
        // Start returns early when there is no QuestEventManager, so Icon keeps whatever active
        // state it has in the scene.
        if (QuestEventManager.Instance == null)
        {
            return;
        }

        Icon.SetActive(false);
        if (QuestEventManager.Instance.TipMode == true)
        {
            Icon.SetActive(true);
        }
    }

    void Update()
    {
        // While TipMode is on, Icon follows Owner.GiveTip every frame; the activeSelf checks mean
        // SetActive is only called when the state actually changes. Without a QuestEventManager
        // nothing happens, as in Start.
        if (QuestEventManager.Instance != null && QuestEventManager.Instance.TipMode == true)
        {
            //判定是否让小费显示
            if (GuestTimer.Owner.GiveTip == false && Icon.activeSelf == true)
            {
                Icon.SetActive(false);
            }
            if (GuestTimer.Owner.GiveTip == true && Icon.activeSelf == false)
            {
                Icon.SetActive(true);
            }
        }
    }
}

/*
 * Runs a one-off crowd clear for a guest while its CleanOtherGuest flag is raised. DelayTime
 * counts down first, and on the frame it crosses zero the other guests in this guest's line and in
 * the lines numbered one either side are sent to phase 2. AfterTime then counts down and lowers
 * the flag.
 */
using UnityEngine;

public class IceGuestAction_MrsPuff : MonoBehaviour
{
    /// <summary>
    /// 当前泡芙的逻辑组件
    /// </summary>
    public IceGuestAction CurrectAction;

    /// <summary>
    /// 驱赶顾客的延迟计时
    /// </summary>
    [Tooltip("赶人的延迟时间")]
    public float DelayTime;

    public float AfterTime;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectAction.CleanOtherGuest)
        {
            // The clear runs once: after DelayTime reaches zero or below, this branch is skipped
            // and the else branch takes over from the next frame.
            if (DelayTime > 0)
            {
                DelayTime = DelayTime - Time.deltaTime;
                if (DelayTime <= 0)
                {
                    //判断所属的队列
                    int _currectQueue = -1;
                    // If the guest is in no line, the index stays -1, and the pass below clears
                    // lines -2, -1 and 0.
                    foreach (IceGuestLine line in IcePlayerDataManager.Instance.GuestLineList)
                    {
                        if (line.GuestList.Contains(CurrectAction))
                        {
                            _currectQueue = line.LineCount;
                            break;
                        }
                    }
                    //驱逐本列及左右各一列队伍的全部顾客
                    foreach (IceGuestLine line in IcePlayerDataManager.Instance.GuestLineList)
                    {
                        if (line.LineCount == _currectQueue || line.LineCount == (_currectQueue + 1)
                            || line.LineCount == (_currectQueue - 1))
                        {
                            foreach (IceGuestAction guest in line.GuestList)
                            {
                                // The owning guest is skipped, and guests still in phase 0 or
                                // below are left as they are.
                                if (this.CurrectAction != guest && guest.GuestPhase >= 1)
                                {
                                    guest.GuestPhase = 2;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                AfterTime = AfterTime - Time.deltaTime;
                if (AfterTime <= 0)
                {
                    CurrectAction.CleanOtherGuest = false;
                }
            }
        }
    }
}

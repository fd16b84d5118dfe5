/*
 * Keeps a combo counter that each Cmd_CombeActive call raises by one and that drops by one for
 * every CleanValue seconds without a new hit, showing it through an icon, a fill bar, a counter
 * text and animations. Awake keeps the first instance as the static Instance. Start resolves
 * ComboEvent's premise event through EventCenter, so it must run before Cmd_CombeActive or Update
 * touch ComboEvent.PremiseEvent. That event is switched on by each hit and off once the count
 * falls to zero. Cmd_LikeFly spawns an AnchoredPositionMover that flies from a given point to
 * EndUnit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 连击系统管理类
/// </summary>
public class ComboManager : MonoBehaviour
{
    public static ComboManager Instance;

    [Tooltip("连击事件")]
    public EventConditonInfo.PremiseEventInfo ComboEvent;

    [Tooltip("是否启动连击系统")]
    public bool Active;
    [Tooltip("当前连击数")]
    public int NowCombeCount;
    [Tooltip("清除阈值")]
    public float CleanValue;
    [Tooltip("清除计时")]
    public float CleanDelay;
    [Tooltip("连击图标")]
    public GameObject ComboIcon;
    [Tooltip("显示时间")]
    public Image KeepTime_Show;
    [Tooltip("对应的动画")]
    public Animator CurrectAnimator;

    [Tooltip("显示连击数")]
    public GameObject ComboShow;
    public Text ComboWord;
    [Tooltip("显示连击数动画")]
    public Animator ComboAnimator;

    [Tooltip("跟随元件")]
    public GameObject FollowUnit;
    public GameObject EndUnit;
    public GameObject LikeUnit_Prefab;

    private void Awake()
    {
        if(Instance!= null)
        {
            // Only this component is destroyed, not its game object, when another instance already
            // exists.
            Destroy(this);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        ComboEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(ComboEvent.PremiseEventID);
        ComboIcon.SetActive(false);
        ComboShow.SetActive(false);

    }
    public void Cmd_CombeActive()
    {
        if (Active)
        {
            ComboEvent.PremiseEvent.Active = true;
            if (CurrectAnimator != null)
            {
                CurrectAnimator.Play("点赞动画");
            }

            NowCombeCount++;
            // The counter text appears only from the second hit on; a single hit shows just the
            // icon.
            if (NowCombeCount > 1)
            {
                ComboShow.SetActive(true);
                ComboWord.text = NowCombeCount.ToString();
                if (ComboAnimator != null)
                {
                    ComboAnimator.Play("连击数动画");
                }
            }

            // Restarting the decay window also brings the fill bar back to full on the next frame.
            CleanDelay = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (NowCombeCount > 0)
        {
            ComboIcon.SetActive(true);
            // Example: CleanValue 3 and CleanDelay 1.5 give a fill of 0.5; it is computed before
            // the increment, so it shows the previous frame's delay.
            KeepTime_Show.fillAmount = (CleanValue - CleanDelay) / CleanValue;
            CleanDelay += Time.deltaTime;
            if (CleanDelay >= CleanValue)
            {
                CleanDelay = 0;
                // The count falls one step per window, so a count of 3 with CleanValue 2 reaches
                // zero after about 6 idle seconds.
                NowCombeCount--;
                ComboWord.text = NowCombeCount.ToString();
            }

            if (NowCombeCount <= 0)
            {
                ComboEvent.PremiseEvent.Active = false;
            }

        }
        else
        {
            ComboShow.SetActive(false);
            ComboIcon.SetActive(false);
        }
    }

    public void Cmd_LikeFly(GameObject StartPoint)
    {
        FollowUnit.transform.position = StartPoint.transform.position;
        var LikeFly_Game = Instantiate(LikeUnit_Prefab, AnimationRangeInfo.Animation_Grid.transform);
        LikeFly_Game.transform.position = FollowUnit.transform.position;
        var Flytf = LikeFly_Game.GetComponent<AnchoredPositionMover>();
        // Both endpoints are read as anchored positions, which is why FollowUnit is first moved
        // onto the start point's world position.
        Flytf.StartPos = FollowUnit.GetComponent<RectTransform>().anchoredPosition;
        Flytf.EndPos = EndUnit.GetComponent<RectTransform>().anchoredPosition;
    }
}

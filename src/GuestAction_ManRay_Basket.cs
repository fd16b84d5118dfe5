/*
 * A laundry basket that locks its burger station (UnableUse) from Start until the player taps it
 * away. Tap input is ignored for the first 0.45 seconds and after the first throw. A throw plays
 * the throw-away animation, unlocks the station, notifies ChangeEvent and destroys the basket
 * three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class GuestAction_ManRay_Basket : MonoBehaviour
{
    [Tooltip("调用动画树")]
    public Animator BasketAni; 
    [Tooltip("引用动画状态器")]
    public AnimatorStateInfo AniState;
    private bool BeenThrow;
    private float DeleteTime = 3;
    [Tooltip("影响的汉堡制作台")]
    public EventUnit_Inventory CurrectInventory;
    private float StartDelay = 0.45f;

    // Start is called before the first frame update
    void Start()
    {
        CurrectInventory.UnableUse = true;
        EventCenter.Instance.ChangeEvent.Invoke();
        AniState = BasketAni.GetCurrentAnimatorStateInfo(0);
    }

    // Update is called once per frame
    void Update()
    {
        if(StartDelay > 0)
        {
            StartDelay -= UnityEngine.Time.deltaTime;
        }

        // Any unlock made elsewhere before the throw is undone each frame, so the station stays
        // blocked while the basket remains.
        if (!CurrectInventory.UnableUse)
        {
            if (!BeenThrow)
            {
                CurrectInventory.UnableUse = true;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }

        if (BeenThrow)
        {
            DeleteTime -= Time.deltaTime;
            if (DeleteTime <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void Cmd_ButtonDown_BasketThrow()
    {
        if (!BeenThrow)
        {
            if (StartDelay <= 0)
            {
                BasketAni.Play("扔走");
                BeenThrow = true;
                // Every UnableUse change is followed by ChangeEvent, so listeners see the
                // station's new state.
                CurrectInventory.UnableUse = false;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }
    }
}

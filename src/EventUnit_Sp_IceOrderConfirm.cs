/*
 * Lets the player drag an ice cream item onto a guest or a rubbish bin. OnBeginDrag lifts the
 * item's canvas above the others and hands the item to EventUnit_IcecreamInventory_SetAlpha. On
 * each drag event, OnDrag re-reads the object under the pointer to choose a guest target or the
 * bin. OnEndDrag then acts on the choice: a matching order is served, a wrong one shakes the item,
 * and the bin empties it. OrderTarget, RubbishBin and TopSorting are the state shared by these
 * handlers, and all three are reset when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventUnit_Sp_IceOrderConfirm : MonoBehaviour ,IBeginDragHandler,IDragHandler ,IEndDragHandler
{
    //脚本组件变量--------------
    [Tooltip("调用按钮事件")]
    public EventUnit_Transport_Out   ButtonEvent;
    /// <summary>
    /// Prefix that a guest's TargetID must start with to accept this item; AreaID "A" accepts
    /// TargetID "A2" but not "B1".
    /// </summary>
    [Tooltip("单位ID")]
    public string AreaID;
    [Tooltip("比对的对象")]
    public IceGuestAction    OrderTarget;
    [Tooltip("垃圾桶")]
    public GameObject   RubbishBin;
    [Tooltip("物品画布")]
    public Canvas UnitCanvas;
    [Tooltip("是否触发了选取")]
    public  bool    TopSorting;
    [Header("音效相关变量————————————————————")]
    [Tooltip("送餐的音效")]
    public  AudioClip   CurrectSoundEffect;
    [Tooltip("送去垃圾桶的音效")]
    public AudioClip   RubbishSoundEffect;

    /// <summary>
    /// When an order is served and PremiseEventID is not empty, the linked event's Active flag is
    /// set to PremiseEventStatus.
    /// </summary>
    public PremiseEventInfo   ActiveEvent;

    public void Start()
    {
		

    }

    void Update()
    {
        // Whenever the left button is up while TopSorting is still set, the canvas returns to
        // normal order and the SetAlpha call is cleared with null, the same cleanup OnEndDrag
        // does.
        if ((!Input.GetMouseButton(0)) && TopSorting){

            UnitCanvas.sortingOrder = 0;
            UnitCanvas.overrideSorting = false;
            TopSorting = false;
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(null);

        }
    }



    public void OnBeginDrag(PointerEventData eventData)
    {

        if (this.GetComponent<EventUnit_IcecreamInventory>() != null)
        {
            // Called with 0 here and with 1 in OnEndDrag, so the two calls must stay paired.
            this.GetComponent<EventUnit_IcecreamInventory>().Cmd_SwitchArtRaycase(0);
        }
        EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(this.GetComponent<EventUnit_IcecreamInventory>());

        // Overriding sorting with order 2 draws the dragged item above sibling canvases until the
        // drag ends.
        UnitCanvas.overrideSorting = true;
        UnitCanvas.sortingOrder = 2;
        TopSorting = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ButtonEvent != null)
        {
            // Targets are only re-evaluated while the button event is enabled, usable and active;
            // otherwise OrderTarget and RubbishBin keep their previous values.
            if (ButtonEvent.enabled && ButtonEvent.AbleUse && ButtonEvent.Active)
            {

                if (eventData.pointerCurrentRaycast.gameObject != null)
                {
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                    {

                        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<IceGuestAction>() != null)
                        {

                            ButtonTarget activeButtonTarget = eventData.pointerCurrentRaycast.gameObject.GetComponent < ButtonTarget>();
                            IceGuestAction activeIceGuestAction = eventData.pointerCurrentRaycast.gameObject.GetComponent<IceGuestAction>();

                            // A guest counts only if its TargetID starts with AreaID; any other
                            // hit, including empty space, clears the target, so only the object
                            // under the last drag event matters.
                            if (activeButtonTarget.GetComponent<ButtonTarget>().TargetID.StartsWith(this.AreaID))
                            {
                                this.OrderTarget = activeIceGuestAction;
                            }
                            else
                            {
                                this.OrderTarget = null;
                            }
                        }
                        else
                        {
                            this.OrderTarget = null;
                        }
                    }
                    else
                    {
                        this.OrderTarget = null;
                    }
                }
                else
                {
                    this.OrderTarget = null;
                }
                //-----------------射线遍历垃圾桶------------
                if (eventData.pointerCurrentRaycast.gameObject != null)
                {
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                    {

                        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().TargetID.StartsWith("垃圾桶"))
                        {
                            // The field serves only as a flag here: it holds this item's own
                            // object, and OnEndDrag only checks it for non-null.
                            this.RubbishBin = this.gameObject;
                        }
                        else
                        {
                            this.RubbishBin = null;
                        }
                    }
                    else
                    {
                        this.RubbishBin = null;
                    }
                }
                else
                {
                    this.RubbishBin = null;
                }

            }
        }

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        UnitCanvas.sortingOrder = 0;
        UnitCanvas.overrideSorting = false;
        TopSorting = false;

        if (this.GetComponent<EventUnit_IcecreamInventory>() != null)
        {
            this.GetComponent<EventUnit_IcecreamInventory>().Cmd_SwitchArtRaycase(1);
        }
       
        if (OrderTarget != null)
        {
            // Delivery needs the guest's top line to be active and the guest to be in phase 1; in
            // any other state the drop does nothing.
            if (OrderTarget.TopLineActive && OrderTarget.GuestPhase == 1)
            {

                // On a match the item is emptied, the order event fires and the sound plays; on a
                // mismatch only the shake animation plays and the item keeps its contents.
                if (OrderTarget.Cmd_CompareOrder(this.gameObject))
                {
                    if(ActiveEvent.PremiseEventID != ""){
                        ActiveEvent.PremiseEvent.Active = ActiveEvent.PremiseEventStatus;
                    }
                    if (this.GetComponent<EventUnit_IcecreamInventory>() != null)
                    {
                        this.GetComponent<EventUnit_IcecreamInventory>().Cmd_CleanIcecreamInfo();
                        
                    }
                    IcePlayerSpeedManager.Instance.SandOrderEvent.Invoke();
                    if (CurrectSoundEffect != null && GlobalInventory.Instance != null)
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                }
                else
                {
                    if (this.GetComponent<EventUnit_IcecreamInventory>() != null)
                    {
                        this.GetComponent<EventUnit_IcecreamInventory>().IcecreamAnimator.Play("组装台冰淇淋_晃动");
                    }
                }

            }
            
        }
        // Checked on its own, after the guest delivery: dropping on the bin empties the item and
        // plays the bin sound.
        if (RubbishBin != null)
        {
            if (this.GetComponent<EventUnit_IcecreamInventory>() != null)
            {
                this.GetComponent<EventUnit_IcecreamInventory>().Cmd_CleanIcecreamInfo();

            }
            if (RubbishSoundEffect != null && GlobalInventory.Instance != null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(RubbishSoundEffect);
            }
        }
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(null);


        // Both targets are cleared so the next drag starts with no guest or bin left over from
        // this one.
        OrderTarget = null;
        RubbishBin = null;
    }






}

/*
 * Drags an ice-cream ingredient from a stock button onto an ice-cream box. Update finds the cone
 * and box animators by object name, keeps Able tied to stock, and on stations whose inventory ID
 * contains the station prefix derives SourceType from the Pull's flavour. OnDrag tracks the box
 * under the pointer, turning its animator bool on and the previous box's off, and refreshes box
 * alpha through the SetAlpha singleton. OnEndDrag adds the ingredient if the box's PackageStatus
 * is non-zero, and otherwise shakes the cone and box.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class EventUnit_Icecream_GetSource : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{


    [Header("拖动模块相关——————————————————————")] [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("对应的按钮")] public EventUnit_Transport_Out ButtonLogic;

    [Tooltip("对应冰淇淋素材的名称")] public string SourceID;

    [Tooltip("对应冰淇淋素材的子类型")] public int SourceType;

    [Tooltip("拖动到哪个冰淇淋仓库上")] public EventUnit_IcecreamInventory IcecreamInventory;

    [Tooltip("按钮的初始坐标")] [HideInInspector]
    public Vector2 HoldingPos;

    [Tooltip("这个拖动元件对应的素材")] [SerializeField]
    private Data_Trans CurrectSource;

    [Tooltip("这个按钮能否被拖动")] private bool Able;


    [Tooltip("这个按钮是否在被拖动")] private bool Using;

    [Header("冰淇淋出库相关——————————————")]
    [Tooltip("拖动到哪个冰淇淋仓库上")]
    public EventUnit_Icecream_Pull IcecreamFaverInfo;

    [Tooltip("触发的动画状态机")] public Animator CurrectAnimator;





    [Header("冰淇淋包装相关——————————————————————")] 

    public string ConeAnimator_ObjID;
    [Tooltip("触发的动画状态机")] public Animator ConeAnimator;

    public string BoxAnimator_ObjID;
    [Tooltip("触发的动画状态机")] public Animator BoxAnimator;



    [Header("小料台相关——————————————————————")] [Tooltip("对应的网格元件")]
    public UI_IconRangeShow_WebGrid WebGrid;

    private void Start()
    {
        HoldingPos = GetComponent<RectTransform>().anchoredPosition;
        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);

        // Reset in Start; only stations matching the ID prefix change it later, in Update.
        SourceType = 0;
    }

    private void Update()
    {
        //当筒子没获取时
        if (ConeAnimator == null)
        {
            // Find runs every frame while the animator is missing; if no active object has that
            // name, it stays null and the shake on a refused drop is skipped.
            var TempAnimatorObj = GameObject.Find(ConeAnimator_ObjID);
            if (TempAnimatorObj != null)
                ConeAnimator = TempAnimatorObj.GetComponent<Animator>();
        }
        //当盒子没获取时
        if (BoxAnimator == null)
        {
            var TempAnimatorObj = GameObject.Find(BoxAnimator_ObjID);
            if (TempAnimatorObj != null)
                BoxAnimator = TempAnimatorObj.GetComponent<Animator>();
        }
        

        if (!CurrectInventory.ItemList.Contains(CurrectSource)) CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);

        //刷新按钮激活状态
        if (CurrectSource != null && !Using)
        {
            var TempAble = false;
            if (CurrectSource.Count > 0) TempAble = true;
            if (TempAble != Able) Able = TempAble;
        }


        if (Able)
            ButtonLogic.ButtonType = 2;
        else
            ButtonLogic.ButtonType = 4;

        // Flavoured stations pass the flavour as the sub-type: NowFavor 0 gives SourceType 1, and
        // NowFavor 3 gives 4. Other stations keep the 0 set in Start.
        if (CurrectInventory.InventoryID.Contains("冰淇淋台_"))
        {
            SourceType = IcecreamFaverInfo.NowFavor+1;
        }
    }

    //开始拖动
    public void OnBeginDrag(PointerEventData eventData)
    {
        //在可以使用的状态下
        if (Able)
        {
            // Only a drag begun with stock sets Using; OnDrag and OnEndDrag ignore every other
            // drag.
            Using = true;
            CurrectAnimator.Play("触发");
        }
    }

    //拖动时
    public void OnDrag(PointerEventData eventData)
    {
        //当正在被拖动时
        if (Using)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                //如果这个物体包含冰淇淋盒子
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_IcecreamInventory>() != null)
                {
                    //当另一个盒子已经开启过时
                    if (IcecreamInventory != null)
                    {
                        //如果这个盒子不是同一个时
                        if (IcecreamInventory !=
                            eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_IcecreamInventory>())

                            //关闭呼吸
                            IcecreamInventory.IcecreamAnimator.SetBool("呼吸",false);
                    }


                    // Moving straight from one box to another turns the old box's bool off first,
                    // so only the hovered box has it on.
                    IcecreamInventory = eventData.pointerCurrentRaycast.gameObject
                        .GetComponent<EventUnit_IcecreamInventory>();
                    IcecreamInventory.IcecreamAnimator.SetBool("呼吸",true);
                }
                
                //如果物体的父类有冰淇淋盒子
                else if (eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<EventUnit_IcecreamInventory>() != null)
                {
                    //当另一个盒子已经开启过时
                    if (IcecreamInventory != null)
                    {
                        //如果这个盒子不是同一个时
                        if (IcecreamInventory !=
                            eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<EventUnit_IcecreamInventory>())

                            //关闭呼吸
                            IcecreamInventory.IcecreamAnimator.SetBool("呼吸",false);
                    }


                    IcecreamInventory = eventData.pointerCurrentRaycast.gameObject
                        .GetComponentInParent<EventUnit_IcecreamInventory>();
                    IcecreamInventory.IcecreamAnimator.SetBool("呼吸",true);
                }
                else
                {
                    //关闭呼吸
                    if(IcecreamInventory!=null)
                    IcecreamInventory.IcecreamAnimator.SetBool("呼吸",false);

                    // Leaving every box clears the target, so a release over empty space adds
                    // nothing.
                    IcecreamInventory = null;
                    
                }
            }
            else
            {
                //关闭呼吸
                if(IcecreamInventory!=null)
                IcecreamInventory.IcecreamAnimator.SetBool("呼吸",false);

                IcecreamInventory = null;
            }

            // Called on every drag frame with the current target, which may be null.
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(IcecreamInventory);
        }
    }

    //拖动结束时
    public void OnEndDrag(PointerEventData eventData)
    {
        //关闭网格的显示选择
        if (WebGrid != null) WebGrid.Cmd_HideSelection();
        // A drag that never began (no stock) drops nothing, even on a target kept from a shake.
        if (IcecreamInventory != null && Using)
        {
            //当这个冰淇淋箱子已被摆正时
            if (IcecreamInventory.PackageStatus != 0)
            {
                // A false return leaves stock untouched, but the drop still ends below: the box's
                // bool is cleared, the target dropped and ChangeEvent raised.
                if (IcecreamInventory.Cmd_GetIcecreamSource(SourceID, SourceType))
                {
                    //库存数量减少
                    CurrectSource.Count--;

                    //走条走起
                    if (WebGrid != null) WebGrid.RefreshIcon = true;

                    //仓库管理器的仓库激活状态解除
                    EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(IcecreamInventory.GetComponent<EventUnit_Inventory>(), IcecreamInventory);
                }

                IcecreamInventory.IcecreamAnimator.SetBool("呼吸",false);

                Debug.LogError("关闭呼吸");
                
                IcecreamInventory = null;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
            else
            {
                // Nothing is spent, and IcecreamInventory stays set on this path, so the alpha
                // call below still receives that box.
                if(ConeAnimator!=null)
                    ConeAnimator.Play("通用_震动");
                
                if(BoxAnimator!=null)
                    BoxAnimator.Play("通用_震动");
            }
        }

        Using = false;
        // Runs on every release; after a straightened-box drop it receives null.
        EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(IcecreamInventory);
    }
}

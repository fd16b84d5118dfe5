/*
 * Button-driven version of adding an ingredient to one fixed ice-cream box. Update finds the box
 * by IcecreamInventoryID and skips everything else until it exists, then finds the cone and box
 * animators. While Able it gives each button in ButtonLogics its own type, and otherwise type 4. A
 * button going Active starts Using. The first frame with no button Active ends it: the ingredient
 * is added if the box's PackageStatus is non-zero, and otherwise the box shakes and the refusal
 * sound plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class EventUnit_Icecream_GetSource_Single : MonoBehaviour
{


    [Header("拖动模块相关——————————————————————")] [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("对应的触发按钮")] public ButtonActionType[] ButtonLogics;

    [Tooltip("交互模式")] public int ActiveLogic;

    [Tooltip("对应冰淇淋素材的名称")] public string SourceID;

    [Tooltip("对应冰淇淋素材的子类型")] public int SourceType;

    [Tooltip("冰淇淋仓库的ID")] public string IcecreamInventoryID;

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

    [Header("音效相关变量————————————————————")]
    [Tooltip("对应的音效")]
    public AudioClip CurrectSoundEffect;

    [Tooltip("无法添加的音效")]
    public AudioClip UnableSoundEffect;

    /// <summary>
    /// Pairs a button with the ButtonType written to it while Able; otherwise 4 is written.
    /// </summary>
    [System.Serializable]
    public class ButtonActionType
    {
        public EventUnit_Transport_Out Button;

        public int CurrectType;
    }
    
    private void Start()
    {
        HoldingPos = GetComponent<RectTransform>().anchoredPosition;
        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);

        SourceType = 0;
    }

    private void Update()
    {
        if (IcecreamInventory == null)
        {
            var TempIcecream = GameObject.Find(IcecreamInventoryID);
            if (TempIcecream != null)
                IcecreamInventory = TempIcecream.GetComponent<EventUnit_IcecreamInventory>();
            // The early return means nothing else runs, including ending a press, until the box is
            // found.
            return;
        }
        //当筒子没获取时
        if (ConeAnimator == null)
        {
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
        
        //当库存表中没有了这个数据时
        if (!CurrectInventory.ItemList.Contains(CurrectSource)) CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);

        //刷新按钮激活状态
        if (CurrectSource != null && !Using)
        {
            var TempAble = false;
            if (CurrectSource.Count > 0) TempAble = true;
            if (TempAble != Able) Able = TempAble;
        }

        //当改变了口味或颜色时，关闭交互
        if (IcecreamFaverInfo != null)
        {
            // A Pull already changing flavour or colour turns the buttons off even while stock
            // remains.
            if (IcecreamFaverInfo.ChangeFavor || IcecreamFaverInfo.ColorChange)
                Able = false;
        }

        //改变按钮组的启用状态
        if (Able)
        {
            foreach (var TempButton in ButtonLogics)
                TempButton.Button.ButtonType = TempButton.CurrectType;
        }
        else
        {
            foreach (var TempButton in ButtonLogics)
                TempButton.Button.ButtonType = 4;
        }
        

        //子类型的选择
        if (CurrectInventory.InventoryID.Contains("冰淇淋台_"))
        {
            // NowFavor 0 gives SourceType 1, and NowFavor 2 gives 3.
            SourceType = IcecreamFaverInfo.NowFavor+1;
        }


        //用于检测哪个按键触发了按下操作
        var TempCheckInput = false;
        // Any one active button counts as a press; the loop stops at the first.
        foreach (var TempButton in ButtonLogics)
        {
            if (TempButton.Button.Active)
            {
                TempCheckInput = true;
                break;
            }
        }
        //开始拖动
        if (TempCheckInput && !Using)

        {
            // Using latches the press, so the add below runs once, on the first frame after every
            // button is released.
            Using = true;
            CurrectAnimator.Play("触发");
        }

        if (!TempCheckInput && Using)
        {
            //确保箱子被摆正
            if (IcecreamInventory.PackageStatus != 0)
            {
                // On success one unit is spent and the box is handed to SandLogic. The success
                // sound further down plays for any straightened box, even if this returns false.
                if (IcecreamInventory.Cmd_GetIcecreamSource(SourceID, SourceType))
                {
                    //库存数量减少
                    CurrectSource.Count--;

                    //走条走起
                    if (WebGrid != null) WebGrid.RefreshIcon = true;

                    //仓库管理器的仓库激活状态解除
                    EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(
                        IcecreamInventory.GetComponent<EventUnit_Inventory>(), IcecreamInventory);
                }

                IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);

                // Clearing the box makes the next Update find it again by IcecreamInventoryID
                // before doing anything else.
                IcecreamInventory = null;
                EventCenter.Instance.ChangeEvent.Invoke();

                if (CurrectSoundEffect != null && GlobalInventory.Instance != null)
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
            }
            else
            {
                // Refused: nothing is spent, the box reference is kept and the refusal sound
                // plays.
                if (ConeAnimator != null)
                    ConeAnimator.Play("通用_震动");

                if (BoxAnimator != null)
                    BoxAnimator.Play("通用_震动");
                
                if (UnableSoundEffect != null && GlobalInventory.Instance != null)
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(UnableSoundEffect);
            }

            // These run after either outcome of a release.
            Using = false;
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(IcecreamInventory);
            UI_Icecream_Spoon.Instance.Spoon_Inside_Art.enabled = false;
        }
    }
}

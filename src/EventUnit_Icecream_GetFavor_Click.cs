/*
 * Click version of the topping button. When Able, Cmd_ChangeFavor flavours the first Pull in
 * IcecreamFaverInfoList that has no flavour, is not changing colour and shows its art. It then
 * spends one unit of stock, raises ChangeEvent and plays the sound and animation. Update keeps
 * Able and the button type in step with stock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class EventUnit_Icecream_GetFavor_Click : MonoBehaviour
{
    [Header("拖动模块相关——————————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out ButtonLogic;

    [Tooltip("按钮的初始坐标")]
    [HideInInspector]
    public Vector2 HoldingPos;

    [Tooltip("这个拖动元件对应的素材ID")]
    public string SourceID;

    [Tooltip("这个拖动元件对应的素材")]
    [SerializeField]
    private Data_Trans CurrectSource;

    [Tooltip("这个按钮能否被拖动")]
    private bool Able;



    [Tooltip("这个按钮是否在被拖动")]
    private bool Using;



    [Header("冰淇淋出库相关——————————————")]

    [Tooltip("这个小料台的口味ID")]
    public int FavorID;

    [Tooltip("口味影响列表")]
    public List<EventUnit_Icecream_Pull> IcecreamFaverInfoList;



    [Tooltip("触发的动画状态机")]
    public Animator CurrectAnimator;





    [Header("小料台相关——————————————————————")]
    [Tooltip("对应的网格元件")]
    public UI_IconRangeShow_WebGrid WebGrid;

    [Header("音效相关变量————————————————————")]
    [Tooltip("对应的音效")]
    public AudioClip CurrectSoundEffect;



    private void Start()
    {
        HoldingPos = GetComponent<RectTransform>().anchoredPosition;
        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);
    }

    private void Update()
    {
        // Looks the stock item up again when the cached instance has left ItemList.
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
    }

    public void Cmd_ChangeFavor()
    {
        //在可以使用的状态下
        if (Able)
        {
            //当没有口味发生变化时
            foreach (var TempPuller in IcecreamFaverInfoList)
            {
                // List order decides which ice cream is flavoured: if the first entry already has
                // NowFavor 2, the next unflavoured entry gets FavorID.
                if (TempPuller.NowFavor == 0 && !TempPuller.ColorChange && TempPuller.IcecreamArt.enabled)
                {
                    TempPuller.NowFavor = FavorID;
                    TempPuller.ChangeFavor = true;

                    //库存数量减少
                    CurrectSource.Count--;
                    //走条走起
                    if (WebGrid != null) WebGrid.RefreshIcon = true;

                    EventCenter.Instance.ChangeEvent.Invoke();

                    if (CurrectSoundEffect != null && GlobalInventory.Instance != null)
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);

                    if(CurrectAnimator != null) CurrectAnimator.Play("触发");

                    // The break limits each click to one ice cream and one unit of stock; if no
                    // entry qualifies, nothing is spent or played.
                    break;
                }
            }
        }
    }
}

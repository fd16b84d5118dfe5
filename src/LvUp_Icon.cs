/*
 * Shows one upgrade item as a button. UpdateDisplay sets its icon and background art, and
 * UpdateIconInfo refreshes the name, level, cost, description and button text from linkedInfo. Its
 * buttons forward selection and confirmation to LvUpManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LvUp_Icon : MonoBehaviour
{
    [SerializeField]
    private Text NameText;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text CostText;
    [SerializeField]
    private Text DescribeText;
    [SerializeField]
    private Text ButtonText;
    [SerializeField]
    private Sprite[]    ButtonArt;
    [SerializeField]
    private Image[]     ButtonArtUnits;
    [SerializeField]
    private Image       ButtonIcon;
    [SerializeField]
    private string      InfoID;
    public LvUpInfo linkedInfo;
    public  bool        HavePremiseLvUpInfo;
    public  LvUpInfo    PremiseLvUpInfo;      //如果要开启这个升级项，需要的前置升级项
    public  int NeedPremiseLvUpInfoLv;          //需要前置升级项的等级

    private Vector2 targetSizeDelta;        
    private Vector2 startSizeDelta;        

    [Header("Transition Settings")]
    public float transitionDuration = 0.3f;

    private float transitionProgress = 1f;     // 当前过渡进度
    [SerializeField]
    private Color[]     TextColor;
    [SerializeField]
    private GameObject  MaxLvIcon;

    public void UpdateDisplay(){

        UpdateIconInfo();
        if (this.linkedInfo.Icon != null){

            this.ButtonIcon.sprite = this.linkedInfo.Icon;
        }
        // The background art follows IDNum parity: IDNum 4 uses ButtonArt[1] and IDNum 3 uses
        // ButtonArt[0].
        if (this.linkedInfo.IDNum%2 == 0){
            this.ButtonArtUnits[0].sprite = ButtonArt[1];
            this.ButtonArtUnits[1].sprite = ButtonArt[1];

        }else{
            this.ButtonArtUnits[0].sprite = ButtonArt[0];
            this.ButtonArtUnits[1].sprite = ButtonArt[0];

        }
        
    }

    public void UpdateIconInfo(){
        // The max-level marker is hidden first and shown again below, so it only appears at max
        // level.
        this.MaxLvIcon.SetActive(false);
        this.NameText.text = linkedInfo.GetNowName();
        this.levelText.text = ( linkedInfo.NowLv < linkedInfo.MaxLv)?(string.Format("Lv.{0}/Lv.{1}", linkedInfo.NowLv,linkedInfo.MaxLv)):("Lv.Max");
        this.CostText.text = (linkedInfo.NowLv < linkedInfo.MaxLv) ?(string.Format("{0}", linkedInfo.GetNowCost())):("");
        this.DescribeText.text = linkedInfo.GetNowDescribe();
        this.ButtonText.text = (linkedInfo.NowLv < linkedInfo.MaxLv) ?("升级"):("已满级");

        if(linkedInfo.NowLv >= linkedInfo.MaxLv){
            this.MaxLvIcon.SetActive(true);
        }

        //---------------------文本相关处理-------------
        if (linkedInfo.NowCost > LvUpData.Instance.CoinCount && linkedInfo.NowLv<linkedInfo.MaxLv){
            CostText.color = TextColor[1];
            ButtonText.color = TextColor[1];
        }else{
            CostText.color = TextColor[0];
            ButtonText.color = TextColor[0];

        }

        //---------------------判断是否需要前置升级条件-----------
        HavePremiseLvUpInfo = linkedInfo.PremiseLvUpInfoConfirm();
        if (HavePremiseLvUpInfo){
            ButtonText.text = "未解锁";
            ButtonText.color = TextColor[1];
        }
    }
    

    private void Update()
    {
    }
    public void ButtonDown_Select(){
        LvUpManager.Instance.OnUpgradeSelected(this);
    }

    public void ButtonDown_Confirm(){

        // Uses the same gate as DoubleChackPanelConfirm, so this button only reaches the
        // confirmation and never the refusal tips; it checks this icon's own level and lock state,
        // while the manager checks NowSelectIcon.
        if (LvUpData.Instance.CoinCount >= linkedInfo.NowCost && linkedInfo.NowLv < linkedInfo.MaxLv && !HavePremiseLvUpInfo){
            LvUpManager.Instance.DoubleChackPanelConfirm();
        }
    }
    

}

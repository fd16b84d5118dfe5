/*
 * Runs the upgrade screen. The panel toggles open, the main view pans and zooms to one of four
 * stations, and that station's upgrade items are listed with a detail view and a purchase
 * confirmation. CalculateTargetPositions starts a timed transition that Update advances, and the
 * chosen station's icons are only rebuilt once it ends, so no icons show while the view moves.
 * Picking an icon fills in the detail texts. Confirming checks coins, max level and lock state,
 * and then LvUpConfirm spends the coins, raises the level, refreshes every icon and saves through
 * LvUpData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LvUpManager : MonoBehaviour
{
    [Tooltip("单例化管理器")]
    public static LvUpManager Instance;
    [Header("UI界面组件—————————————")]
    [Tooltip("升级界面")]
    public RectTransform LvUpPanel;
    [Tooltip("主界面")]
    public RectTransform mainPanel;
    [Tooltip("升级项面板")]
    public GameObject   UpgradeIcon_Panel;
    [Tooltip("升级项预制体")]
    public GameObject   UpgradeIcon_Prefab;
    [Tooltip("升级项存储网格")]
    public GameObject   UpgradeIcon_Grid;
    [Header("升级项详情组件———————————")]
    [Tooltip("升级项详情面板")]
    public GameObject   UpgradeInfo_Panel;
    [Tooltip("名字信息")]
    [SerializeField]
    private Text        LvUpInfo_Text_Name;
    [Tooltip("等级信息")]
    [SerializeField]
    private Text        LvUpInfo_Text_Level;
    [Tooltip("费用信息")]
    [SerializeField]
    private Text        LvUpInfo_Text_Cost;
    [Tooltip("描述信息")]
    [SerializeField]
    private Text        LvUpInfo_Text_Describe;
    [Tooltip("按钮文本信息")]
    [SerializeField]
    private Text        LvUpInfo_Text_Button;
    /// <summary>
    /// Set by UpdateLvUpInfo for the selected item and read by DoubleChackPanelConfirm, so the
    /// details must be refreshed before a purchase is confirmed.
    /// </summary>
    [Tooltip("当前选择的升级项是否有前置升级条件")]
    private bool    HavePremiseLvUpInfo;
    /// <summary>
    /// Indices used here: 0 for normal cost, 1 for unaffordable or locked, and 2 for normal button
    /// text, so the array needs at least three entries.
    /// </summary>
    [Tooltip("对应的字体颜色")]
    [SerializeField]
    private Color[]     TextColor;
    [Header("二次确认组件———————————")]
    [Tooltip("二次确认面板")]
    public GameObject   DoubleChackPanel;
    [Tooltip("二次确认面板文本")]
    public Text              DoubleChackPanelText;
    [Tooltip("货币文本")]
    public Text         CoinText;

    [Header("镜头移动参数————————————")]
    [Tooltip("设备的坐标点")]
    [SerializeField] 
    private Vector2[]     TargetPositions;
    [Tooltip("设备的缩放倍率")]
    [SerializeField] 
    private Vector2[]     TargetScales;
    [Tooltip("移动起点")]
    private Vector2 StartPosition = new Vector2( 0f,0f);
    [Tooltip("移动目标点")]
    private Vector2 EndPosition = new Vector2(0f, 0f);
    [Tooltip("起点缩放大小")]
    private Vector2 StartScale = new Vector2(1f, 1f);
    [Tooltip("终点缩放大小")]
    private Vector2 EndScale = new Vector2(1f, 1f);
    [Tooltip("移动时间")]
    public float transitionDuration = 0.5f; // 移动时间
    [Tooltip("移动时间计时器")]
    private float transitionProgress;   
    /// <summary>
    /// -1 means no station is selected and the view is fully zoomed out.
    /// </summary>
    [Tooltip("选取的设备")]
    private int currentDeviceIndex = -1;    
    





    [Header("升级项参数————————————")]
    [Tooltip("所有升级项")]
    public List<LvUp_Icon>  AllSelection;
    [Tooltip("选取的升级项")]
    [HideInInspector]
    public LvUp_Icon    NowSelectIcon;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        else
        {
            Instance = this;
        }
        // 初始化面板可见性
        LvUpPanel.gameObject.SetActive(false);
        DoubleChackPanel.SetActive(false);
    }

    private void Start()
    {
        InitializeUpgradeIcons();
    }

    void Update()
    {
        // AutoOpenPanel is a one-shot request; clearing it before OpenPanel stops the panel from
        // toggling again on the next frame.
        if (LvUpData.Instance.AutoOpenPanel){
            LvUpData.Instance.AutoOpenPanel = false;
            this.OpenPanel();
        }
        
        if (transitionProgress > 0)
        {
            UpdatePanelTransition();
        }

        // The coin text is rewritten every frame, so it follows any change to CoinCount without an
        // explicit refresh.
        this.CoinText.text = string.Format("{0}", LvUpData.Instance.CoinCount);
    }

    
    // 初始化所有升级项的显示状态
    private void InitializeUpgradeIcons()
    {
        UpdateUpgradeIconsVisibility(-1);
    }

    // 切换升级面板的显示/隐藏
    public void OpenPanel()
    {
        // Toggles rather than opens, and in both directions resets to the zoomed-out view with no
        // station selected.
        LvUpPanel.gameObject.SetActive(!LvUpPanel.gameObject.activeSelf);
        currentDeviceIndex = -1;
        CalculateTargetPositions(-1);
    }

    // 选择具体设备
    public void SelectDevice(int deviceIndex)
    {
        // Selecting the station that is already selected deselects it: with currentDeviceIndex 2,
        // SelectDevice(2) gives -1 and zooms out.
        if (currentDeviceIndex == deviceIndex)
        {
            currentDeviceIndex = -1;
        }
        else
        {
            currentDeviceIndex = deviceIndex;
        }
        CalculateTargetPositions(currentDeviceIndex);
    }

    // 计算目标UI面板的位置和缩放
    private void CalculateTargetPositions(int selectedIndex)
    {
        // 强制隐藏所有升级选项图标
        UpdateUpgradeIconsVisibility(-1);

        // 初始化起始参数
        StartPosition = mainPanel.anchoredPosition;
        StartScale = mainPanel.localScale;

        // The move starts from the panel's current pose, so a new choice made mid-move continues
        // from there; -1 targets the origin at scale 1.
        if (selectedIndex == -1)
        {
            // 重置状态
            EndPosition = new Vector2(0f, 0f);
            EndScale = new Vector2(1f, 1f);
        }
        else
        {
            // 应用新目标
            EndPosition = TargetPositions[selectedIndex];
            EndScale = TargetScales[selectedIndex];
        }

        // Setting the countdown to the full duration starts the move, and Update runs it while the
        // value stays positive.
        transitionProgress = transitionDuration;
    }

    // 更新面板的移动和缩放
    private void UpdatePanelTransition()
    {
        // Unscaled time: the panel also opens by itself at the end of the day, when the game is paused.
        transitionProgress -= Time.unscaledDeltaTime;

        // 计算进度
        float progress = (transitionDuration - transitionProgress) / transitionDuration;


        // 应用缩放和位置变化

        mainPanel.anchoredPosition = Vector2.Lerp(StartPosition, EndPosition, progress);
        // progress runs from 0 to 1: with a duration of 0.5 and 0.2 left, it is (0.5-0.2)/0.5 =
        // 0.6.
        mainPanel.localScale = Vector2.Lerp(StartScale, EndScale, progress);

        // 动画完成时
        if (transitionProgress <= 0)
        {
            // On the last frame the countdown can fall below zero and progress can pass 1;
            // snapping to the end values leaves the exact target pose before the selected
            // station's icons are built.
            mainPanel.anchoredPosition = EndPosition;
            mainPanel.localScale = EndScale;

            // 恢复被选中设备的升级图标显示
            UpdateUpgradeIconsVisibility(currentDeviceIndex);
        }
    }
    
    /// <summary>
    /// Closes any open confirmation and only refills the details when a different icon is picked;
    /// picking the same icon again keeps the current texts.
    /// </summary>
    public void OnUpgradeSelected(LvUp_Icon selectedUpgrade)
    {
        CloseDoubleChackPanel();
        if (selectedUpgrade != NowSelectIcon)
        {
            NowSelectIcon = selectedUpgrade;
            UpdateLvUpInfo();
        }
    }

    /// <summary>
    /// Fills the detail texts from NowSelectIcon, which must not be null; at max level the cost is
    /// blank and the level reads Lv.Max.
    /// </summary>
    public void UpdateLvUpInfo (){
        this.LvUpInfo_Text_Name.text = NowSelectIcon.linkedInfo.GetNowName();
        this.LvUpInfo_Text_Level.text = ( NowSelectIcon.linkedInfo.NowLv < NowSelectIcon.linkedInfo.MaxLv)?(string.Format("Lv.{0}/Lv.{1}", NowSelectIcon.linkedInfo.NowLv,NowSelectIcon.linkedInfo.MaxLv)):("Lv.Max");
        this.LvUpInfo_Text_Cost.text = (NowSelectIcon.linkedInfo.NowLv < NowSelectIcon.linkedInfo.MaxLv) ?(string.Format("{0}", NowSelectIcon.linkedInfo.GetNowCost())):("");
        this.LvUpInfo_Text_Describe.text = NowSelectIcon.linkedInfo.GetNowDescribe();
        this.LvUpInfo_Text_Button.text = (NowSelectIcon.linkedInfo.NowLv < NowSelectIcon.linkedInfo.MaxLv) ?("升级"):("已满级");

        //---------------------文本相关处理-------------
        if (NowSelectIcon.linkedInfo.NowCost > LvUpData.Instance.CoinCount && NowSelectIcon.linkedInfo.NowLv<NowSelectIcon.linkedInfo.MaxLv){
            // A cost above the current coins, below max level, is shown in TextColor[1]; an
            // affordable button uses TextColor[2], while the icons use [0].
            LvUpInfo_Text_Cost.color = TextColor[1];
            LvUpInfo_Text_Button.color = TextColor[1];
        }else{
            LvUpInfo_Text_Cost.color = TextColor[0];
            LvUpInfo_Text_Button.color = TextColor[2];
        }
        
        //---------------------判断是否需要前置升级条件-----------
        HavePremiseLvUpInfo = NowSelectIcon.linkedInfo.PremiseLvUpInfoConfirm();
        // A locked item replaces the button text and colour chosen above, even when it is
        // affordable.
        if (HavePremiseLvUpInfo){
            LvUpInfo_Text_Button.text = "未解锁";
            LvUpInfo_Text_Button.color = TextColor[1];
        }

    }


//------------------------------------粗略区域-----------------------------
    public void DoubleChackPanelConfirm()
    {
        // When all three checks pass, the confirmation panel toggles, and its text is filled with
        // the cost and the item name only when the panel ends up open.
        if (LvUpData.Instance.CoinCount >= NowSelectIcon.linkedInfo.NowCost && NowSelectIcon.linkedInfo.NowLv < NowSelectIcon.linkedInfo.MaxLv && !HavePremiseLvUpInfo){

            DoubleChackPanel.SetActive(!DoubleChackPanel.activeSelf);

            if (DoubleChackPanel.activeSelf)
            {
                DoubleChackPanelText.text = (string.Format("确定花费{0}升级{1}吗？", NowSelectIcon.linkedInfo.NowCost, NowSelectIcon.linkedInfo.GetNowName()));
            }
            return;
        }else{
            // Refusal tips follow a fixed order: max level, then not enough coins, then locked, so
            // only the first reason that fails is shown.
            if (NowSelectIcon.linkedInfo.NowLv >= NowSelectIcon.linkedInfo.MaxLv){
                TipManager.Instance.Cmd_TipActive("已满级。");
                return;
            }
            if (LvUpData.Instance.CoinCount < NowSelectIcon.linkedInfo.NowCost){
                TipManager.Instance.Cmd_TipActive("货币不足，无法升级。");
                return;
            }
            if (HavePremiseLvUpInfo){
                NameLvInfo  activeNameLvInfo = null;                

                // The unlock requirement comes from the NameLvInfo whose Lv equals the current
                // level; if none matches, no tip is shown.
                foreach(NameLvInfo info in NowSelectIcon.linkedInfo.NameLvInfoList){
                    if(info.Lv == NowSelectIcon.linkedInfo.NowLv){
                        activeNameLvInfo = info;
                        break;
                    }
                }
                if (activeNameLvInfo != null){
                    // PremiseLvUpInfo is looked up by its string ID, and the tip shows that item's
                    // name and the level it must reach.
                    TipManager.Instance.Cmd_TipActive(string.Format("把升级项{0}升级到{1}级后解锁。",LvUpData.Instance.Cmd_ReturnCurrectLvUpInfo(activeNameLvInfo.PremiseLvUpInfo).GetNowName() , activeNameLvInfo.PremiseLvUpInfoLv));
                }

                return;
            }
        }
        
    }
    public void CloseDoubleChackPanel()
    {
        DoubleChackPanel.SetActive(false);
    }
    public void LvUpConfirm(){
        // The level is raised before paying, so NowCost here is still the cost that was set before
        // the level-up; then it is recomputed for the next level, the price the texts show.
        NowSelectIcon.linkedInfo.NowLv ++;
        LvUpData.Instance.CoinCount -= NowSelectIcon.linkedInfo.NowCost;
        NowSelectIcon.linkedInfo.NowCost = NowSelectIcon.linkedInfo.GetNowCost();
        this.CloseDoubleChackPanel();
        // Every listed icon is refreshed, because spending coins can change which other items are
        // affordable.
        foreach(LvUp_Icon icon in AllSelection){
            icon.UpdateIconInfo();
        }
        LvUpData.Instance.SaveLvUpData();

        UpdateLvUpInfo();

    }












    // 核心方法：控制升级选项图标的显示状态
    private void UpdateUpgradeIconsVisibility(int GearType)
    {
        this.CloseDoubleChackPanel();

        string activeType = "null"; //激活的零件类型

        // Station indices 0 to 3 pick one of four station type strings; -1 or any other value
        // keeps the marker and hides both panels.
        switch (GearType)
        {
            case 0:
                activeType = "冰淇淋台";break;
            case 1:
                activeType = "组装台";break;
            case 2:
                activeType = "小料台";break;
            case 3:
                activeType = "松饼台";break;

        }
        
        // 面板隐藏
        if (activeType == "null")
        {
            this.NowSelectIcon = null;
            UpgradeIcon_Panel.SetActive(false);
            UpgradeInfo_Panel.SetActive(false);
    
		}
        // 面板显示搜索
        else
        {
            UpgradeIcon_Panel.SetActive(true);
            UpgradeInfo_Panel.SetActive(true);

            // 清理之前的升级项
            for (int i = UpgradeIcon_Grid.transform.childCount - 1; i >= 0; i--){
                // Old icons are destroyed from the last child down; Destroy is deferred to the end
                // of the frame, so they still sit in the grid while the new icons are created.
                Destroy(UpgradeIcon_Grid.transform.GetChild(i).gameObject);
            }
            AllSelection = new List<LvUp_Icon>();
            this.NowSelectIcon = null;
            //---------------------排序所有升级项-------------------
            foreach(LvUpInfo info in LvUpData.Instance.LvUpInfoList){
                    // Costs are reset from the base cost before sorting: Cost_Base 50 at NowLv 2
                    // gives 150.
                    info.NowCost = info.Cost_Base*(info.NowLv+1);
            }
            List<LvUpInfo> infoList = LvUpData.Instance.LvUpInfoList;
            // infoList is the same list that LvUpData holds, so this sort reorders
            // LvUpData.LvUpInfoList itself, cheapest first.
            infoList.Sort((LvUpInfo x, LvUpInfo y) => x.NowCost.CompareTo(y.NowCost));

            //-------------------添加未满级升级项------------------
            foreach(LvUpInfo info in infoList){

                // Two passes list the items below max level first and then the maxed ones, each in
                // cost order; the first icon added becomes the selection.
                if (info.Type == activeType && info.NowLv<info.MaxLv){
                    GameObject iceUnit = Instantiate(UpgradeIcon_Prefab,UpgradeIcon_Grid.transform);
                    LvUp_Icon unitIcon = iceUnit.GetComponent<LvUp_Icon>();

                    unitIcon.linkedInfo = info;
                    unitIcon.UpdateDisplay();
                    this.AllSelection.Add(unitIcon);

                    if (AllSelection.Count == 1){
                        this.NowSelectIcon = unitIcon;
                    }
                }
            }

            //---------------------添加满级的升级项--------------
            foreach(LvUpInfo info in infoList){

                if (info.Type == activeType && info.NowLv >=info.MaxLv){
                    GameObject iceUnit = Instantiate(UpgradeIcon_Prefab,UpgradeIcon_Grid.transform);
                    LvUp_Icon unitIcon = iceUnit.GetComponent<LvUp_Icon>();

                    unitIcon.linkedInfo = info;
                    unitIcon.UpdateDisplay();
                    this.AllSelection.Add(unitIcon);

                    if (AllSelection.Count == 1){
                        this.NowSelectIcon = unitIcon;
                    }
                }
            }
            
            // A station with no upgrades leaves NowSelectIcon null: it has no details to show.
            if (NowSelectIcon == null)
                UpgradeInfo_Panel.SetActive(false);
            else
                UpdateLvUpInfo();
        }

    }



}

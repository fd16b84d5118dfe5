/*
 * Handles coins dropped in the UI. Two helpers publish scene objects through static fields in
 * Awake. GuestAction_UI_Coin credits its value when hovered, swept or auto-collected, then goes
 * back to the pool. GuestAction_UI_CoinCollect sweeps up coins in a box around itself while the
 * pointer is inside that box. Collecting a coin launches a pooled fly animation toward
 * CoinPoint.CoinPos, and the coin is removed once that animation object turns inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class CoinPoint : MonoBehaviour
{
    public GameObject CoinPos_Set;
    /// <summary>
    /// Static so that coins can reach the target without a reference. If several CoinPoint objects
    /// exist, the latest Awake wins.
    /// </summary>
    public static GameObject  CoinPos;

    public GameObject MedalPos_Set;
    public static GameObject MedalPos;
    private void Awake()
    {
        CoinPos = CoinPos_Set;
        MedalPos = MedalPos_Set;
    }
}

public class CoinRangeInfo : MonoBehaviour
{
    public GameObject Coin_Grid_Set;
    [Tooltip("货币存储网格")]
    public static GameObject Coin_Grid;

    private void Awake()
    {
        Coin_Grid = Coin_Grid_Set;
    }
}

//货币元素
public class GuestAction_UI_Coin : MonoBehaviour, IPointerEnterHandler
{
    [Tooltip("货币价值")]
    public int CoinValue;
    /// <summary>
    /// 货币类型
    /// 0表示行为点
    /// 1表示得分
    /// 2表示小费
    /// 3表示得分额外结算
    /// </summary>
    [Tooltip("是小费还是得分")]
    public int Type;
    public GameObject Art;
    public bool Refresh;
    public GameObject MoveAction_Prefab;
    GameObject FlyCoin;
    public bool Active;
    [Tooltip("自动获取事件")]
    public PremiseEventInfo AutoGetEvent;
    public bool CoinDestory;
    [Tooltip("是否是特殊货币，是的话，不匹配造型信息")]
    public bool SpecialCoin;
    [Tooltip("货币图片")]
    public Image CoinImage;
    [Tooltip("货币的图片和尺寸信息")]
    public List<CoinInfo> CoinSprites;
    [Tooltip("货币的声音")]
    public AudioClip CoinVoice;

    void Start()
    {
        // Update reads PremiseEvent.Active every frame, so the event ID must resolve here.
        AutoGetEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(AutoGetEvent.PremiseEventID);
    }

    void Update()
    {
        // A coin reused from the pool is reset through Refresh, which clears its state and matches
        // its art to the new CoinValue.
        if (Refresh == true)
        {
            //刷新
            Art.SetActive(true);
            FlyCoin = null;
            Active = false;
            CoinDestory = false;
            if (SpecialCoin == false)
            {
                foreach (CoinInfo CurrectInfo in CoinSprites)
                {
                    // The first entry with an equal Price wins. With no match, the sprite and size
                    // from the coin's last use stay.
                    if (CurrectInfo.Price == CoinValue)
                    {
                        CoinImage.sprite = CurrectInfo.SpriteInfo;
                        CoinImage.GetComponent<RectTransform>().sizeDelta = CurrectInfo.Size;
                        break;
                    }
                }
            }
            Refresh = false;
        }

        // Once the event is active, every coin not yet collected collects itself on its next
        // frame.
        if (AutoGetEvent.PremiseEvent.Active == true && Active == false)
        {
            Cmd_GetCoin();
        }

        // The Active test comes first, so FlyCoin, which is set in the same callback, is never
        // read while null. CoinDestory skips straight to removal.
        if ( (Active == true && FlyCoin.activeSelf == false) || CoinDestory == true)
        {
            if (SpecialCoin == false)
            {
                BufferPoolManager.GetInstance().pushObj("Prefab/Coin", this.gameObject);
            }
            else
            {
                GameObject.Destroy(this.gameObject);
            }

        }
    }

    public  void OnPointerEnter(PointerEventData eventData)
    {


        Cmd_GetCoin();
    }

    public  void Cmd_GetCoin()
    {

        // Active guards against crediting the coin twice, and it only turns true inside the pool
        // callback.
        if (Active == false)
        {
            switch (Type)
            {
                // Type 3 goes to the tip tally, QuestData_GameFinishInfo_Tip.TipCount, instead of
                // quest income.
                case 3:
                    QuestData_GameFinishInfo_Tip.TipCount += CoinValue;
                    break;

                default:
                    QuestEventManager.Instance.Cmd_GetIncome(CoinValue);
                    break;
            }

            if (CoinVoice != null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CoinVoice);
            }

            BufferPoolManager.GetInstance().GetObj("Prefab/移动动画元件", delegate (GameObject AniUnit) {

                UI_ItemMoveAction Ani = AniUnit.GetComponent<UI_ItemMoveAction>();
                if (Ani != null)
                {
                    AniUnit.transform.SetParent(AnimationRangeInfo.Animation_Grid.transform);
                    print("生成了移动动画元件");
                    AniUnit.transform.localScale = new Vector3(1, 1, 1);
                    AniUnit.transform.position = this.transform.position;
                    // The fly animation starts at the coin and ends at the shared coin target.
                    Ani.StartPos = this.gameObject;
                    Ani.EndPos = CoinPoint.CoinPos;
                    Ani.IconArt.sprite = CoinImage.sprite;
                    Ani.MoveTime = 0.2f;
                    Ani.IconArt.GetComponent<RectTransform>().sizeDelta = CoinImage.GetComponent<RectTransform>().sizeDelta;
                    FlyCoin = AniUnit;
                    Art.SetActive(false);
                    Active = true;
                }

            });
        }

    }
}

[System.Serializable]
public class CoinInfo
{
    public int Price;
    public Sprite SpriteInfo;
    public Vector2 Size;
}

public class GuestAction_UI_CoinCollect : MonoBehaviour
{
    [SerializeField]private float Value_T;
    [SerializeField]private float Value_D;
    [SerializeField]private float Value_L;
    [SerializeField]private float Value_R;
    [SerializeField]private bool FirstFresh;
    [SerializeField]private Vector2 MousePos;

    void Start()
    {
       
    }

    
    public void Update()
    {
        if (FirstFresh == false)
        {
            // Bounds are taken once, on the first Update. With position (500,300) and
            // CoinRandomValue (50,40), x runs from 350 to 650 and y from 260 to 340.
            Value_T = this.transform.position.y + PlayerDataManager.Instance.CoinRandomValue.y;
            Value_D = this.transform.position.y - PlayerDataManager.Instance.CoinRandomValue.y;
            Value_L = this.transform.position.x - PlayerDataManager.Instance.CoinRandomValue.x - 100;
            Value_R = this.transform.position.x + PlayerDataManager.Instance.CoinRandomValue.x + 100;
            FirstFresh = true;
        }

        MousePos = Input.mousePosition;

        // Sweeps only while time is running, the pointer is strictly inside the box and Coin_Grid
        // holds more than 3 children.
        if (Time.timeScale > 0 && MousePos.x > Value_L && MousePos.x < Value_R && MousePos.y > Value_D && MousePos.y < Value_T && CoinRangeInfo.Coin_Grid.transform.childCount > 3)
        {
            foreach (Transform Unit in CoinRangeInfo.Coin_Grid.transform)
            {
                GuestAction_UI_Coin CurrectCoin = Unit.GetComponent<GuestAction_UI_Coin>();
                if (CurrectCoin != null)
                {
                    if (Unit.transform.position.x > Value_L && Unit.transform.position.x < Value_R
                        &&
                       Unit.transform.position.y > Value_D && Unit.transform.position.y < Value_T
                        )
                    {
                        // Coins already marked Active are skipped inside Cmd_GetCoin.
                        CurrectCoin.Cmd_GetCoin();
                    }
                }
            }
        }
    }
}

/*
 * A coin or medal dropped on the UI that the player collects by moving the pointer over it. Start
 * picks the sprite and size whose Price matches CoinValue, unless it is a special coin.
 * Cmd_GetCoin credits the value and plays the sound, then takes a move-animation object from the
 * buffer pool that flies a copy of the icon to the coin or medal position. Once the pool callback
 * has set Active, Update destroys this coin as soon as that flying object is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 冰淇淋的钱币进行的移动
/// </summary>
public class IceGuestAction_UI_Coin : MonoBehaviour, IPointerEnterHandler
{
    [Tooltip("货币价值")]
    public int CoinValue;

    [Tooltip("是小费还是得分")]
    public int Type;

    [Tooltip("美术元件")]
    public GameObject Art;

    [Tooltip("货币图片")]
    public Image CoinImage;

    [Tooltip("移动元件")]
    public GameObject MoveAction_Prefab;

    [Tooltip("当前飞行的钱币")]
    private GameObject FlyCoin;

    [Tooltip("是否已经激活")]
    public bool Active;


    [Tooltip("是否是特殊货币，是的话，不匹配造型信息")]
    public bool SpecialCoin;

    [Tooltip("特殊货币类型")]
    public int SPCoinType;

    [Tooltip("货币的图片和尺寸信息")]
    public List<CoinInfo> CoinSprites;

    [Tooltip("货币的声音")]
    public AudioClip CoinVoice;



    // Start is called before the first frame update
    void Start()
    {
        // 正常模式下遍历此钱币包含的图片和尺寸信息，然后匹配符合的信息
        if (SpecialCoin == false)
        {
            foreach(CoinInfo EachInfo in CoinSprites)
            {
                // The first entry whose Price equals CoinValue wins; if none matches, the prefab's
                // own sprite and size stay.
                if (EachInfo.Price == CoinValue)
                {
                    CoinImage.sprite = EachInfo.SpriteInfo;
                    CoinImage.GetComponent<RectTransform>().sizeDelta = EachInfo.Size;
                    break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 收集完毕后，销毁自身
        if (Active == true)
        {
            // FlyCoin is assigned in the same callback that sets Active, so it is set whenever
            // this check runs.
            if (FlyCoin.activeSelf == false)
            {
                Destroy(gameObject);
            }
        }
    }

    // 当鼠标进入该物体的碰撞区域时，会调用 OnPointerEnter 方法
    public void OnPointerEnter(PointerEventData eventData)
    {
        Cmd_GetCoin();
    }

    // 命令：收集本元件
    public void Cmd_GetCoin()
    {
        // Only an uncollected coin is processed; Active becomes true inside the pool callback
        // below, together with hiding the art.
        if (Active == false)
        {
            // 不启用的情况下，判断软硬币类型
            GameObject Movepoint = null;
            if (SpecialCoin == false)
            {
                // Normal coins add to quest income through the event manager and fly to the coin
                // counter position.
                IceQuestEventManager.Instance.Cmd_GetIncome(CoinValue);
                Movepoint = CoinPoint.CoinPos;
            }
            else if (SpecialCoin)
            {
                // Type 0 adds to the quest's medal income and flies to the medal position. Type 1
                // only flies to the coin position without crediting anything. Any other type
                // credits nothing and leaves Movepoint null.
                switch (SPCoinType)
                {
                    case 0:
                        IceQuestEventManager.Instance.QuestIncome_Medal += CoinValue;
                        Movepoint = CoinPoint.MedalPos;
                        break;
                    case 1:
                        Movepoint = CoinPoint.CoinPos;
                        break;
                }
            }

            // 声音播放
            if (CoinVoice != null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CoinVoice);
            }


            // The pooled object is placed under the animation grid at this coin's world position
            // and moves from this coin to Movepoint in 0.2 seconds, with the same sprite and size.
            // Hiding Art then leaves only the flying copy visible.
            SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/移动动画元件", (AniUnit) => 
            {
                UI_ItemMoveAction MAction = AniUnit.GetComponent<UI_ItemMoveAction>();
                if (MAction != null)
                {
                    AniUnit.transform.SetParent(AnimationRangeInfo.Animation_Grid.transform);       // 放到平时可以正常显示的层级上
                    AniUnit.transform.localScale = new Vector3(1, 1, 1);        // 缩放正常
                    AniUnit.transform.position = transform.position;

                    MAction.StartPos = gameObject;
                    MAction.EndPos = Movepoint;
                    MAction.IconArt.sprite = CoinImage.sprite;
                    MAction.MoveTime = 0.2f;
                    MAction.IconArt.GetComponent<RectTransform>().sizeDelta = CoinImage.GetComponent<RectTransform>().sizeDelta;
                    FlyCoin = AniUnit;

                    Art.SetActive(false);

                    Active = true;
                }
            });
        }
    }
}

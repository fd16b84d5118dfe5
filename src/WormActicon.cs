/*
 * Moves a worm UI element back and forth between the points of MoveRange and handles it being
 * tapped. Each leg runs from the range point nearest the worm to the one farthest from it, as
 * chosen by Cmd_MovePosConfirm. A tap sets Hit, plays a sound and a non-looping death animation,
 * and in scenes whose name contains "Normal" drops a pooled coin. The Spine Complete callback
 * registered in Start then sets Delete, and Update counts DeleteDelay down before removing entry
 * 13 from the manager's BeforeSPEvent and destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.SceneManagement;
using static EventConditonInfo;
using UnityEngine.UI;
using TMPro;

//蠕虫行为
public class WormActicon : MonoBehaviour
{

    [Tooltip("引用管理器")]
    public PlayerDataManager Manager;

    [Tooltip("移动范围")]
    public List<RectTransform> MoveRange;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    public float MoveDis;
    public float NowMoveDis;

    [Tooltip("虫子的UI坐标系")]
    public RectTransform WormRect;

    [Tooltip("初始位置")]
    public RectTransform StartPos;
    [Tooltip("当前要移动到的位置")]
    public RectTransform NowMovePos;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Tooltip("打死")]
    public bool Hit;
    public GameObject Coin_Prefab;
    [Tooltip("删除延迟")]
    float DeleteDelay = .5f;
    [Tooltip("删除")]
    public bool Delete;

    [Header("音效————————————————————————————————")]
    public AudioClip Worm_Kill;

    void Start()
    {
        Cmd_MovePosConfirm();
        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        // Complete also fires after each loop of the looping move animation, so while alive the
        // handler only restarts it; once Hit is set, the death animation's completion leads to
        // deletion.
        CurrectSpine.AnimationState.Complete += delegate
        { Cmd_ChangeHoldingAnimation(); };
    }

    void Update()
    {
        if (!Delete)
        {
            // 被打死后停在原地，等死亡动画播完
            if (Hit)
                return;
            // Progress is tracked as distance travelled, so the worm moves at MoveSpeed whatever
            // the leg length. Example: MoveDis 200 and MoveSpeed 100 give a 2-second leg.
            if (NowMoveDis < MoveDis)
            {
                NowMoveDis += MoveSpeed * Time.deltaTime;
                WormRect.transform.position = Vector2.Lerp(StartPos.transform.position, NowMovePos.transform.position, NowMoveDis / MoveDis);
            }
            else
            {
                // On arrival the old far point is now the nearest, so the next leg heads to
                // whichever point is farthest from there; with two points the worm shuttles
                // between them.
                Cmd_MovePosConfirm();
            }
        }
        else
        {
            // DeleteDelay starts at 0.5, so removal comes half a second after the death animation
            // completes.
            DeleteDelay -= Time.deltaTime;
            if (DeleteDelay <= 0)
            {
                 Manager.BeforeSPEvent.Remove(13);
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// 把控路线的元件轮转
    /// </summary>
    public void Cmd_MovePosConfirm()
    {
        Vector2 WormRectPos = WormRect.transform.position;
        // Example: with points at distances 50, 120 and 300 from the worm, StartPos becomes the 50
        // point and NowMovePos the 300 point.
        float MaxDis = 0;
        float MinDis = Mathf.Infinity;
        foreach (RectTransform _Rect in MoveRange)
        {
            if (Vector2.Distance(WormRectPos, _Rect.transform.position) > MaxDis)
            {
                MaxDis = Vector2.Distance(WormRectPos, _Rect.transform.position);
                NowMovePos = _Rect;
            }

            if (Vector2.Distance(WormRectPos, _Rect.transform.position) < MinDis)
            {
                MinDis = Vector2.Distance(WormRectPos, _Rect.transform.position);
                StartPos = _Rect;
            }
        }
        NowMoveDis = 0;
        MoveDis = Vector2.Distance(StartPos.transform.position, NowMovePos.transform.position);

        // Moving toward smaller x keeps the default rotation; moving right flips the Spine graphic
        // with a 180-degree turn around y.
        if (StartPos.transform.position.x > NowMovePos.transform.position.x)
        {
            CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            CurrectSpine.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    /// <summary>
    /// 改变切换动画
    /// </summary>
    public void Cmd_ChangeHoldingAnimation(){
        if(Hit){
            Manager.BeforeSPEvent.Remove(13);
            Delete = true;
        }
        else{
            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        }
    }

    /// <summary>
    /// 点击杀死
    /// </summary>
    public void Cmd_ButtonDown_Kill(){
        if(!Hit){
            // Only the coin drop depends on the scene name; the sound and death animation play in
            // every scene.
            if (SceneManager.GetActiveScene().name.Contains("Normal"))
            {
                BufferPoolManager.GetInstance().GetObj("Prefab/Coin", delegate (GameObject Coin)
                {
                    Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
                    Coin.transform.localScale = new Vector3(1, 1, 1);

                    // The coin lands at a random offset within CoinRandomValue of CoinPoint[1]'s
                    // anchored position. Example: a centre of (0,0) and a value of (30,10) give x
                    // in [-30,30] and y in [-10,10].
                    var RandomPos = Manager.CoinPoint[1].transform.GetComponent<RectTransform>().anchoredPosition;
                    RandomPos.x = Random.Range(RandomPos.x - PlayerDataManager.Instance.CoinRandomValue.x, RandomPos.x + PlayerDataManager.Instance.CoinRandomValue.x);
                    RandomPos.y = Random.Range(RandomPos.y - PlayerDataManager.Instance.CoinRandomValue.y, RandomPos.y + PlayerDataManager.Instance.CoinRandomValue.y);
                    Coin.transform.GetComponent<RectTransform>().anchoredPosition = RandomPos;
                    Coin.GetComponent<GuestAction_UI_Coin>().CoinValue = 1;
                    Coin.GetComponent<GuestAction_UI_Coin>().Refresh = true;

                });
            }
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Worm_Kill);
            // Once Hit is set, later taps do nothing and Update stops moving the worm.
            Hit = true;
            CurrectSpine.AnimationState.SetAnimation(0, "被打死", false);

        }
    }

}

/*
 * Runs a thief guest that latches onto a shelved burger, waits out a countdown, lifts the burger
 * into its own grid and runs right with it, unless the player stops it during the run. GuestPhase
 * is the shared state. Spine animation completions go through Cmd_AnimationFinish, which moves it
 * from 0 to 1 and from 2 to 3 and ends it at 9. Update drives the countdown in phase 1 and the run
 * in phase 3, and Cmd_BurgerThiefAction acts only in phase 3. The burger stays locked against use
 * until it is put back on its shelf, and an escape destroys it and costs half the current quest
 * income.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class BurgerThiefAction : MonoBehaviour
{
    public PlayerDataManager Manager;
    [Tooltip("客人的类型与难度信息")]
    public GuestInfo GuestInfo;

    [Tooltip("客人的状态")]
    public int GuestPhase;
    /// <summary>
    /// 客人的行为状态
    /// 0为初始化的待机状态
    /// 1为触发交互时的状态
    /// 2为抱起汉堡奔跑
    /// 3拿走最近汉堡
    /// 9为结束状态
    /// /// </summary>
    [Tooltip("客人元件的坐标模块")]
    public RectTransform GuestRect;
    /// <summary>
    /// Working copy of GuestRect.anchoredPosition. Phase 0 keeps it in sync so the run in phase 3
    /// starts from where the guest stood, and phase 3 writes it back each frame.
    /// </summary>
    public Vector2 NowPos;
    [Tooltip("要移动到的点位")]
    public Vector2 EndPos;
    public float MoveSpeed;

    public GameObject CurrectBurger;
    public GameObject holdGrid;
    public GameObject BurgetGrid;
    /// <summary>
    /// Shelf grid the burger sat in at Start. A rescue puts the burger back here and uses it to
    /// look up the shelf's capacity.
    /// </summary>
    public Transform OriginalParent;
    public float DelTime;

    public RectTransform SpineUnit;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    public float HoldingTime;
    public float HoldingTimer;

    [Tooltip("选定目标时的待机读条元件")]
    public GameObject CDBar_Unit;
    [Tooltip("选定目标的待机读条")]
    public Image CDBar;

    [Tooltip("被制裁")]
    public bool BeenExcute;
    [Tooltip("结束延时")]
    public float EndTime;

    public List<AudioClip> CurrectAudios_Begin;
    public List<AudioClip> CurrectAudios_End;
    void Start()
    {
        // Spine raises Complete at the end of every pass of a looping animation as well, so each
        // phase's animation reaches Cmd_AnimationFinish once per pass.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry Track) {
            Cmd_AnimationFinish();
        };

        //没有指定的汉堡则销毁自己
        if (CurrectBurger == null)
        {
            // Returns after Destroy so the rest of Start never touches a null burger, and the end
            // phase 9 keeps this frame's Update (Destroy waits for the frame's end) off it too.
            GuestPhase = 9;
            GameObject.Destroy(this.gameObject);
            return;
        }

        string SkinName1 = "痞老板1";

        var skeleton = CurrectSpine.Skeleton;

        Skin NeedSkin1 = skeleton.Data.FindSkin(SkinName1);

        skeleton.SetSkin(NeedSkin1);

        skeleton.SetSlotsToSetupPose();

        CDBar_Unit.SetActive(false);
        // Only the first completion of this looping animation matters, since it moves phase 0 to
        // 1.
        CurrectSpine.AnimationState.SetAnimation(0, "出现", true);
        SpineUnit.transform.eulerAngles = new Vector3(0, 0, -15f);
        SpineUnit.anchoredPosition = new Vector2(30, 25);
        OriginalParent = CurrectBurger.transform.parent;
        // Locks the burger for the whole theft. Only a successful return in Cmd_BurgerThiefAction
        // sets it back to false.
        CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = true;
        NowPos = GuestRect.anchoredPosition;
    }

    void Update()
    {
        switch (GuestPhase)
        {
            case 0:
                // Phase 0 pins the guest to the burger's world position, so the guest follows the
                // burger if it moves on its shelf.
                this.transform.position = CurrectBurger.transform.position;
                NowPos = GuestRect.anchoredPosition;
                break;

            case 1:
                CDBar_Unit.SetActive(true);
                HoldingTimer += Time.deltaTime;
                // Fill is elapsed time over total time: with HoldingTime 2 and 0.5 s elapsed, the
                // bar shows 0.25.
                CDBar.fillAmount = HoldingTimer / HoldingTime;
                if (HoldingTimer >= HoldingTime)
                {
                    HoldingTimer = 0;
                    // Phase 2 waits for the one-shot "举起" to complete, and Cmd_AnimationFinish
                    // then starts the run.
                    GuestPhase = 2;

                    CDBar_Unit.SetActive(false);
                    SpineUnit.transform.eulerAngles = new Vector3(0, 0, 0);
                    SpineUnit.anchoredPosition = new Vector2(3, -55);

                    string SkinName = "痞老板2";
                    var skeleton = CurrectSpine.Skeleton;
                    Skin NeedSkin = skeleton.Data.FindSkin(SkinName);
                    skeleton.SetSkin(NeedSkin);
                    skeleton.SetSlotsToSetupPose();

                    // Putting the burger under BurgetGrid makes it travel with the guest, while
                    // OriginalParent still records the shelf.
                    CurrectBurger.transform.SetParent(BurgetGrid.transform);
                    CurrectBurger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    CurrectSpine.AnimationState.SetAnimation(0, "举起", false);
                }
                break;

            case 2:

                break;

            case 3:
                // The guest moves right only, and only EndPos.x is compared.
                NowPos.x += MoveSpeed * Time.deltaTime;
                GuestRect.anchoredPosition = NowPos;

                if (NowPos.x > EndPos.x)
                {

                    if (CurrectBurger != null)
                    {
                        GameObject.Destroy(CurrectBurger);
                // Charges half of QuestIncome_Now, so a current income of 40 gives
                // Cmd_GetIncome(-20). The null check skips the charge when there is no burger left
                // to destroy.
                QuestEventManager.Instance.Cmd_GetIncome(-QuestEventManager.Instance.QuestIncome_Now / 2);
                    }
                    GameObject.Destroy(this.gameObject);
                }
                break;
        }
    }

    void OnDestroy()
    {
        if (Manager != null)
        {
            Manager.SPTypeList.Remove(GuestInfo.GuestType);
        }

    }

    /// <summary>
    /// The player's strike on the thief. It acts only during the run in phase 3, so clicks while
    /// the thief waits or lifts do nothing.
    /// </summary>
    public virtual void Cmd_BurgerThiefAction()
    {
        if (GuestPhase == 3)
        {
            if (CurrectBurger != null)
            {
                //获取上层的展示柜子
                ShelvesManager ShelveInfo = OriginalParent.GetComponentInParent<ShelvesManager>();
                //找到对应格子的数据
                int CurrectCount = 0;
                // Finds the shelf entry whose Icon_Grid is the burger's original grid. With no
                // match, CurrectCount stays 0, the capacity test below fails and the burger is
                // thrown away.
                foreach (ShelveData shelveData in ShelveInfo.ShelveList)
                {
                    //检索找到对应的展示柜坐标
                    if (shelveData.Icon_Grid == OriginalParent.gameObject)
                    {
                        //获取此柜最大货物数量
                        CurrectCount = shelveData.MaxCount;
                        break;
                    }
                }

                // Children are counted before the burger rejoins. With MaxCount 4, a grid holding
                // 3 items takes the burger back, while a grid holding 4 sends it to the trash can
                // through BurgerThief_UnitMove.
                if (OriginalParent.transform.childCount < CurrectCount)
                {
                    CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = false;
                    CurrectBurger.transform.SetParent(OriginalParent);
                    CurrectBurger.GetComponent<RectTransform>().transform.eulerAngles = new Vector3(0, 0, 0);
                    // Rebuilds the grid's layout at once so the returned burger takes its slot
                    // this frame.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(CurrectBurger.transform.parent.GetComponent<RectTransform>());
                }
                else
                {
                    //没有展示柜可用，则破坏汉堡
                    CurrectBurger.GetComponent<BurgerThief_UnitMove>().Cmd_BurgerToTrushCan();
                }
            }

            //更新立绘信息
            string SkinName = "痞老板3";
            var skeleton = CurrectSpine.Skeleton;
            Skin NeedSkin = skeleton.Data.FindSkin(SkinName);
            skeleton.SetSkin(NeedSkin);
            skeleton.SetSlotsToSetupPose();
            CurrectSpine.AnimationState.SetAnimation(0, "被拍扁", true);
            // CurrectAudios_End must not be empty, because integer Random.Range(0, Count) yields
            // an index from 0 to Count-1.
            GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudios_End[Random.Range(0, CurrectAudios_End.Count)]);
            // Phase 9 stops the run in Update. The first completion of the looping "被拍扁" then
            // destroys the guest in Cmd_AnimationFinish.
            GuestPhase = 9;
        }
    }

    public virtual void Cmd_AnimationFinish()
    {
        // Phases 1 and 3 have no case, so their looping animations repeat without changing state.
        switch (GuestPhase)
        {
            case 0:
                CurrectSpine.AnimationState.SetAnimation(0, "选定目标", true);

                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudios_Begin[Random.Range(0, CurrectAudios_Begin.Count)]);
                GuestPhase = 1;
                break;

            case 2:
                CurrectSpine.AnimationState.SetAnimation(0, "带着跑", true);
                GuestPhase = 3;
                break;

            case 9:
                GameObject.Destroy(this.gameObject);
                break;
        }


    }

}

/*
 * Queue side of the ice level. Update spawns through Cmd_CreatGuest while the day is open. It
 * draws a new interval only after a spawn succeeds, so a full house retries every frame.
 * Cmd_CreatGuest and Cmd_RemoveGuest keep three lists in step: each line's GuestList, the flat
 * GuestList of objects, and SPTypeList. Leaving guests call Cmd_RemoveGuest, then
 * Cmd_TopLineConfirm, which walks the rest forward.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冰淇淋关卡的玩家数据管理器：排队的队伍，营业时把客人带进队伍，勋章掉落率
/// While the shop is open (IceQuestEventManager.QuestStart) a guest comes every GuestCreatTime
/// seconds, of a type from GuestInfoList by weight (a special type only while none of it is here),
/// into the shortest line with room, named after its prefab and its number of the day.
/// Cmd_TopLineConfirm gives every guest its place: the first of each line at the head
/// (TopLineActive) at LinePoint, the others behind. Also holds the coin drop points (one a line)
/// and MedalRate_Package, the percent chance that a served dessert also pays a medal.
/// </summary>
public class IcePlayerDataManager : MonoBehaviour
{
    public static IcePlayerDataManager Instance;

    [Header("排队相关——————————————————————")]
    [Tooltip("排队的队伍，编号与序号相同")]
    public List<IceGuestLine> GuestLineList = new List<IceGuestLine>();
    [Tooltip("正在排队的客人")]
    public List<GameObject> GuestList = new List<GameObject>();
    [Tooltip("客人存储网格")]
    public GameObject Guest_Grid;
    [Tooltip("客人入场点")]
    public RectTransform EnterPoint;
    [Tooltip("客人离场点")]
    public RectTransform ExitPoint;
    /// <summary>
    /// With three lines at 2 each, a seventh guest cannot be placed and Cmd_CreatGuest returns
    /// null.
    /// </summary>
    [Tooltip("每条队伍最多几位客人")]
    public int MaxLineGuestCount = 2;

    [Header("客人生成——————————————————————")]
    [Tooltip("本场景可以出现的客人类型")]
    public List<GuestInfo> GuestInfoList = new List<GuestInfo>();
    [Tooltip("客人到来的间隔（最短，最长）")]
    public Vector2 GuestCreatTime = new Vector2(6, 10);
    [Tooltip("距离下一位客人到来的时间")]
    public float NowCreatTime;
    [Tooltip("客人到来计时器")]
    public float CreatTimer;
    /// <summary>
    /// Only grows, so names differ, e.g. the third guest gets its prefab name plus "_3".
    /// </summary>
    [Tooltip("今天已到来的客人数")]
    public int GuestCount;
    /// <summary>
    /// Holds a type once per special guest present; removal takes out one occurrence.
    /// </summary>
    [Tooltip("场上的特殊客人类型")]
    public List<int> SPTypeList = new List<int>();

    [Header("货币掉落——————————————————————")]
    [Tooltip("货币掉落点，每条队伍一个")]
    public List<GameObject> CoinPoint = new List<GameObject>();
    [Tooltip("送出冰淇淋时额外掉落勋章的概率（百分比）")]
    public float MedalRate_Package;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            // Removes only this duplicate component; its GameObject stays.
            Destroy(this);
            return;
        }
        Instance = this;
    }

    private void Start()
    {
        for (int i = 0; i < GuestLineList.Count; i++)
        {
            GuestLineList[i].LineCount = i;
        }
        // 开门后马上来第一位客人
        NowCreatTime = 0;
        CreatTimer = 0;
    }

    private void Update()
    {
        if (IceQuestEventManager.Instance == null || !IceQuestEventManager.Instance.QuestStart)
        {
            return;
        }
        CreatTimer += Time.deltaTime;
        // && short-circuits, so a spawn is tried only once the timer has passed; on null the timer
        // keeps running.
        if (CreatTimer >= NowCreatTime && Cmd_CreatGuest() != null)
        {
            CreatTimer = 0;
            NowCreatTime = Random.Range(GuestCreatTime.x, GuestCreatTime.y);
        }
    }

    /// <summary>
    /// 带一位客人进入最短的队伍；队伍都满了或没有可来的客人时返回空
    /// </summary>
    public IceGuestAction Cmd_CreatGuest()
    {
        IceGuestLine Line = null;
        foreach (IceGuestLine EachLine in GuestLineList)
        {
            // Strict < keeps the earliest of equally short lines, e.g. counts 1,0,0 with room pick
            // the second line.
            if (EachLine.GuestList.Count < MaxLineGuestCount && (Line == null || EachLine.GuestList.Count < Line.GuestList.Count))
            {
                Line = EachLine;
            }
        }
        GuestInfo Info = Cmd_ReturnRandomGuestInfo();
        if (Line == null || Info == null)
        {
            return null;
        }

        GuestCount++;
        GameObject NewGuest = Instantiate(Info.Guest_Prefab, Guest_Grid.transform);
        NewGuest.name = Info.Guest_Prefab.name + "_" + GuestCount;
        IceGuestAction Guest = NewGuest.GetComponent<IceGuestAction>();
        Guest.Manager = this;
        Guest.CurrectGuestInfo = Info;
        Guest.StayPoint = Line.LineCount;
        // 从入口出发：排队位置在原点的客人也要走过去
        Guest.GuestRect.anchoredPosition = EnterPoint.anchoredPosition;
        // Any slot away from the entry then differs from followPosition, so Cmd_TopLineConfirm
        // below issues the real walk.
        Guest.Cmd_SetMoveTarget(EnterPoint.anchoredPosition);

        // Added before Cmd_TopLineConfirm so that the new guest gets its slot.
        Line.GuestList.Add(Guest);
        GuestList.Add(NewGuest);
        if (Info.Special)
        {
            SPTypeList.Add(Info.GuestType);
        }
        Cmd_TopLineConfirm();
        return Guest;
    }

    /// <summary>
    /// 按权重随机一种客人，场上已有的特殊客人不再来
    /// </summary>
    public GuestInfo Cmd_ReturnRandomGuestInfo()
    {
        List<GuestInfo> Able = GuestInfoList.FindAll((GuestInfo Info) => !Info.Special || !SPTypeList.Contains(Info.GuestType));
        int Total = 0;
        foreach (GuestInfo Info in Able)
        {
            Total += Info.GuestRate;
        }
        // Range excludes Total. With rates 1 and 3, Pick 0 gives the first type and 1 to 3 the
        // second. With Total 0 Pick is 0, never goes below zero, and null is returned.
        int Pick = Random.Range(0, Total);
        foreach (GuestInfo Info in Able)
        {
            Pick -= Info.GuestRate;
            if (Pick < 0)
            {
                return Info;
            }
        }
        return null;
    }

    /// <summary>
    /// 重新排好每条队伍：第一位是队头，后面的依次往后站，位置变了的客人走过去
    /// </summary>
    public void Cmd_TopLineConfirm()
    {
        foreach (IceGuestLine Line in GuestLineList)
        {
            // Destroyed guests compare equal to null and are dropped before slots are counted.
            Line.GuestList.RemoveAll((IceGuestAction g) => g == null);
            for (int i = 0; i < Line.GuestList.Count; i++)
            {
                IceGuestAction Guest = Line.GuestList[i];
                Guest.TopLineActive = i == 0;
                Vector2 Place = Line.LinePoint.anchoredPosition + Line.LineSpace * i;
                // Only arriving or waiting guests are retargeted; phase 0 turns back into 1 when
                // the walk ends. With LinePoint (0,0) and LineSpace (0,120), the second guest
                // stands at (0,120).
                if ((Guest.GuestPhase == 0 || Guest.GuestPhase == 1) && Guest.followPosition != Place)
                {
                    Guest.Cmd_SetMoveTarget(Place);
                    Guest.GuestPhase = 0;
                }
            }
        }
    }

    /// <summary>
    /// 客人离开队伍
    /// </summary>
    public void Cmd_RemoveGuest(IceGuestAction Guest)
    {
        foreach (IceGuestLine Line in GuestLineList)
        {
            // Removed from every line, since the guest's line is not looked up.
            Line.GuestList.Remove(Guest);
        }
        GuestList.Remove(Guest.gameObject);
        if (Guest.CurrectGuestInfo != null && Guest.CurrectGuestInfo.Special)
        {
            SPTypeList.Remove(Guest.CurrectGuestInfo.GuestType);
        }
    }
}

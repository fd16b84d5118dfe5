/*
 * Per-area button on the map select screen. Cmd_MapUnlockConfirm, run by the manager for each
 * button, sets MapUnlock from the scores of earlier areas and the summed levels of all upgrade
 * items, then updates the icon colour, lock mark and progress bar. Update keeps the select
 * animation in step with the shared NowPlayMap. On an unlocked area, a first press selects it and
 * a second press enters the scene; a press on a locked area asks the manager for the requirement
 * tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapSelect_Button : MonoBehaviour
{
    public MapSelect_Manager Manager;

    [Header("基础信息————————————————————")]
    [Tooltip("地图类型ID")]
    public int MapTypeID;

    [Header("解锁信息————————————————————")]
    [Tooltip("此区域是否解锁")]
    public bool MapUnlock;
    /// <summary>
    /// Type 0 is evaluated below; type 99 keeps the area locked whatever the clears and upgrades.
    /// </summary>
    [Tooltip("此区域解锁的类型。0：关卡达到对应层数并解锁对应等级的升级项 99：永不解锁")]
    public int UnlockType;
    [Tooltip("需要达到多少级")]
    public int NeedLvUpPoint;

    [Header("UI表现信息————————————————————")]
    [Tooltip("区域图标")]
    public Image AreaIcon;
    [Tooltip("此区域是否解锁的标志")]
    public Image AbleSelectMark;
    [Tooltip("此区域是否解锁的颜色变化")]
    public List<Color> AbleSelectColor;
    [Tooltip("锁定图标")]
    public Image LockMark;
    [Tooltip("地区升级项进度条")]
    public GameObject LvUpInfo;
    [Tooltip("当前升级项进度条")]
    public Image LvUpInfo_Bar;
    public Text LvUpInfo_Rate;

    [Tooltip("图标动画组件")]
    public Animator IconAniInfo;
    [Tooltip("是否选中")]
    public bool SelectInfo;

    [Tooltip("场景切换组件")]
    public UIEffect_MapScene MapSceneUnit;

    /// <summary>
    /// SelectInfo guards each branch so each animation plays once when NowPlayMap changes, not
    /// every frame.
    /// </summary>
    private void Update()
    {
        // 信息切换：选中
        if (QuestData_Calculator.Instance.NowPlayMap == MapTypeID && SelectInfo == false)
        {
            SelectInfo = true;
            IconAniInfo.Play("选中");
        }

        // 信息切换：默认
        if (QuestData_Calculator.Instance.NowPlayMap != MapTypeID && SelectInfo == true)
        {
            SelectInfo = false;
            IconAniInfo.Play("默认");
        }
    }

    // 检测解锁信息
    public void Cmd_MapUnlockConfirm()
    {
        #region 区域解锁信息

        // CurrectUnlock starts true and turns false at the first missing or under-2 score among
        // quests with MapMode below MapTypeID and PlayMode not above the current mode; with no
        // such quests the check passes.
        bool CurrectUnlock = true;
        bool CurrectUnlock_Base = false;
        // 前一区域通关信息
        foreach (QuestData MapInfo in QuestData_Calculator.Instance.AllQuestData)
        {
            if ( MapInfo.MapMode < MapTypeID && MapInfo.PlayMode <= QuestData_Calculator.Instance.NowPlayMode)
            {
                ScoreInfo Score = Cmd_FindCurrectScore(MapInfo.TrueQuestNum);
                if (Score == null)
                {
                    Debug.LogError("没有对应关卡的得分数据！请排查！关卡ID：" + MapInfo.TrueQuestNum);
                    CurrectUnlock = false;
                    break;
                }
                else
                {
                    // 炸了一次就算没通过
                    if(Score.Score < 2)
                    {
                        CurrectUnlock = false;
                        break;
                    }
                }
            }
        }

        // 检测升级项情况
        CurrectUnlock_Base = false;
        // 信息合集
        int All_Count = 0;
        // Every LvUpInfo entry counts, not just this area's; levels 2, 3 and 0 total 5, which is
        // enough for a NeedLvUpPoint of 5.
        foreach(LvUpInfo Info in QuestData_Calculator.Instance.LvUpInfoList)
        {
            All_Count += Info.NowLv;
        }

        // 如果升级项等级总和大于既定值则解锁
        if(All_Count >= NeedLvUpPoint)
        {
            CurrectUnlock_Base = true;
        }

        // 解锁地图
        MapUnlock = false;
        // Both the clear requirement and the upgrade total must hold, and type 99 never unlocks.
        if(CurrectUnlock == true && CurrectUnlock_Base == true && UnlockType != 99)
        {
            MapUnlock = true;
        }

        #endregion

        #region UI图标同步

        // The locked look is set first and replaced below when unlocked, so each call fully resets
        // the UI.
        AreaIcon.color = AbleSelectColor[1];
        AbleSelectMark.enabled = false;
        LockMark.enabled = true;
        LvUpInfo.SetActive(true);
        // Example: a total of 3 with NeedLvUpPoint 6 fills half the bar and shows 3/6.
        LvUpInfo_Bar.fillAmount = (float)All_Count / (float)NeedLvUpPoint;
        LvUpInfo_Rate.text = All_Count.ToString() + "/" + NeedLvUpPoint.ToString();

        if(MapUnlock == true)
        {
            AreaIcon.color = AbleSelectColor[0];
            AbleSelectMark.enabled = true;
            LockMark.enabled = false;
            LvUpInfo.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// Scans all of AllScoreInfo without stopping, so with a duplicate QuestNum the last match is
    /// returned; no match gives null.
    /// </summary>
    public ScoreInfo Cmd_FindCurrectScore(int QuestID)
    {
        ScoreInfo ReturnValue = null;
        
        foreach(ScoreInfo Info in QuestData_Calculator.Instance.AllScoreInfo)
        {
            if(Info.QuestNum == QuestID)
            {
                ReturnValue = Info;
            }
        }

        return ReturnValue;
    }

    public void Cmd_ButtonDown_SelectMap()
    {
        if (MapUnlock == true)
        {
            // 此时选择图标不同事，则修改
            if(QuestData_Calculator.Instance.NowPlayMap != MapTypeID)
            {
                QuestData_Calculator.Instance.NowPlayMap = MapTypeID;
            }
            else
            {
                // A second press on the selected area enters only when EnterTimer has run out and
                // the car is not changing point.
                if(MapSceneUnit.EnterTimer <= 0 && Manager.CarMoveLogic.ChangePoint == false)
                {
                    MapSceneUnit.Cmd_EnterQuestScene();
                }
            }
        }
        else
        {
            Manager.Cmd_ExtraInfoShow(0, NeedLvUpPoint);
        }
    }
}

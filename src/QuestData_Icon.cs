/*
 * Shows one quest tile on the level map and decides whether it can be selected. Start fills the
 * label, stars, frame and photo from the assigned QuestData and ScoreInfo. It then derives
 * AbleSelect from the previous quest's score and the Locked flag. Cmd_ButtonDown_SelectQuest
 * copies this tile's data into the shared QuestData_Calculator selection and asks
 * QuestData_IconCreator to show the quest info.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class QuestData_Icon : MonoBehaviour
{
    [Tooltip("引用管理器")] public QuestData_Calculator Manager;
    [Tooltip("关卡名称显示")] public Text QuestShow;
    [Tooltip("对应的关卡数据")] public QuestData CurrectData;
    [Tooltip("对应的分数数据")] public ScoreInfo CurrectScore;

    [Tooltip("一星")] public GameObject Star_1;
    [Tooltip("二星")] public GameObject Star_2;
    [Tooltip("三星")] public GameObject Star_3;

    [Tooltip("相框金边")] public GameObject GoldOutLine;
    [Tooltip("相框")] public Image PhotoFrame;
    [Tooltip("相框颜色")] public List<Color> PhotoFrame_Colors;
    [Tooltip("照片")] public Image Photo;
    [Tooltip("照片种类")] public List<Sprite> PhotoType;

    public GameObject NormalMode_Show;
    public GameObject LikeMode_Show;

    [Tooltip("能否选取此关卡")] public bool AbleSelect;

    // Start is called before the first frame update
    void Start()
    {
        QuestShow.text = CurrectData.QuestNum.ToString();

        Star_1.SetActive(false);
        Star_2.SetActive(false);
        Star_3.SetActive(false);

        int Score = CurrectScore.Score;

        // Stars follow score thresholds: a score of 4 lights the first two stars, 5 lights all
        // three, and 1 lights none.
        if(Score >= 2) { Star_1.SetActive(true); }
        if(Score >= 4) { Star_2.SetActive(true); }
        if(Score >= 5) { Star_3.SetActive(true); }

        GoldOutLine.SetActive(false);
        Photo.sprite = PhotoType[0];
        // The gold outline and the second photo need both NoWaste and CompleteOrder; for a locked
        // quest, the photo is overridden further down.
        if (CurrectScore.NoWaste == true && CurrectScore.CompleteOrder == true) 
        {
            GoldOutLine.SetActive(true);
            Photo.sprite = PhotoType[1];
        }

        NormalMode_Show.SetActive(true);
        LikeMode_Show.SetActive(false);

        if (CurrectData.LikeMode == true)
        {
            NormalMode_Show.SetActive(false);
            LikeMode_Show.SetActive(true);
        }

        // A tile is selectable when no score entry has a QuestNum one below its own, as with the
        // first quest, or when that entry has a score of at least 2; Locked overrides both cases.
        AbleSelect = false;
        bool PreviousFound = false;
        foreach (ScoreInfo PreviousScore in Manager.AllScoreInfo)
        {
            if(PreviousScore.QuestNum == CurrectScore.QuestNum - 1)
            {
                PreviousFound = true;
                if(PreviousScore.Score < 2) 
                {
                    break;
                }
                else
                {
                    AbleSelect = true; 
                    break;
                }              
            }
        }
        if (PreviousFound == false)
        {
            AbleSelect = true;
        }

        if(CurrectData.Locked == true) 
        { 
            AbleSelect = false;
            // The locked look uses index 1 of the colour list and index 2 of the sprite list, so
            // both lists need at least that many entries.
            PhotoFrame.color = PhotoFrame_Colors[1];
            Photo.sprite = PhotoType[2];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Cmd_ButtonDown_SelectQuest()
    {
        // Pressing the tile that is already selected does nothing, so the info panel is not shown
        // again.
        if (AbleSelect == true && Manager.SelectQuestData != CurrectData)
        {
            Manager.SelectQuestData = CurrectData;
            Manager.SelectScoreInfo = CurrectScore;
            Manager.PlayMode = Manager.NowPlayMode;

            // NowPlayQuest holds this tile's index among its siblings, and the finish panel adds
            // one to it when it moves on to the next quest.
            QuestData_Calculator.Instance.NowPlayQuest = this.gameObject.transform.GetSiblingIndex();

            QuestData_IconCreator.Instance.Cmd_QuestInfoShow();
        }
    }
}

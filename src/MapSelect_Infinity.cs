/*
 * Decides once in Start whether the infinity-mode button is usable: there must be at least 100
 * score entries, with the one at index 99 scored 2 or more, and ForceLock overrides that. The icon
 * colour and lock mark follow Active, and a press enters rogue mode through
 * RogueMode_DataTransmitter only when active and not force-locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapSelect_Infinity : MonoBehaviour
{
    public Image LockIcon;

    public Color[] CurrectColor;
    public Image BaseIcon;
    public bool Active;
    public bool ForceLock;

    private void Start()
    {
        Active = false;
        if (QuestData_Calculator.Instance.AllScoreInfo.Count >= 100 && QuestData_Calculator.Instance.AllScoreInfo[99].Score >= 2)
        {
            Active = true;
        }

        if (ForceLock == true)
        {
            Active = false;
        }

        LockIcon.enabled = true;
        BaseIcon.color = CurrectColor[1];
        if (Active == true)
        {
            BaseIcon.color = CurrectColor[0];
            LockIcon.enabled = false;
        }
    }

    void Update()
    {

    }

    public void Cmd_ButtonDown_InfinityMode()
    {
        if (ForceLock == false)
        {
            if (Active == true)
            {
                RogueMode_DataTransmitter.Instance.Cmd_EnterRogueMode();
            }
        }
    }
}

/*
 * Flashes marker icons by ID. Cmd_ActiveCurrectMark gives the first icon with a matching MarkID
 * 0.2 seconds of display. Each Update shows the icons that have time left, counts them down and
 * hides them at zero. Calling it again before the time runs out restarts the 0.2 seconds, and an
 * unknown ID does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
public class GuestAction_MarkUnit : MonoBehaviour
{
    [Tooltip("标志图标列表")]
    public List<MarkIcon> MarkIconList;
    void Start()
    {
        Cmd_ResetMarkIcon();
    }

    void Update()
    {
        Cmd_MarkIconShow();
    }

    // 初始化图标列表
    public void Cmd_ResetMarkIcon()
    {
        foreach (MarkIcon MarkInfo in MarkIconList)
        {
            MarkInfo.Timer = 0;
            MarkInfo.MarkUnit.SetActive(false);
        }

    }

    public void Cmd_MarkIconShow()
    {
        foreach (MarkIcon MarkInfo in MarkIconList)
        {
            if (MarkInfo.Timer > 0)
            {
                MarkInfo.MarkUnit.SetActive(true);
                MarkInfo.Timer -= Time.deltaTime;
                if (MarkInfo.Timer <= 0)
                {
                    MarkInfo.Timer = 0;
                    MarkInfo.MarkUnit.SetActive(false);
                }
            }
        }
    }

    public  void Cmd_ActiveCurrectMark(string ID)
    {
        foreach (MarkIcon MarkInfo in MarkIconList)
        {
            if (MarkInfo.MarkID == ID)
            {
                MarkInfo.Timer = 0.2f;
                break;
            }
        }
    }
}

[System.Serializable]
public class MarkIcon{
    public string MarkID;
    public float Timer;
    public GameObject MarkUnit;
}

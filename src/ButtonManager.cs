using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

/// <summary>
/// Panels of a screen, on the object "界面UI". Cmd_ButtonDown_PanelActive(n) shows Panels[n] and
/// hides the others; -1 is back: it closes the open panel, or with none open loads BackSceneID.
/// </summary>
public class ButtonManager : MonoBehaviour
{
    [Tooltip("界面面板")]
    public List<GameObject> Panels = new List<GameObject>();
    [Tooltip("当前打开的面板序号，-1为没有")]
    public int NowPanel = -1;
    [Tooltip("没有打开的面板时返回到的场景，留空则不返回")]
    public string BackSceneID;

    void Start()
    {
        Cmd_ShowPanel(NowPanel);
    }

    public void Cmd_ButtonDown_PanelActive(int PanelID)
    {
        if (PanelID == -1)
        {
            // 返回：先关闭打开的面板，没有则返回上一场景
            if (Panels.Exists(Panel => Panel.activeSelf))
            {
                Cmd_ShowPanel(-1);
            }
            else if (string.IsNullOrEmpty(BackSceneID) == false)
            {
                SceneManager.LoadScene(BackSceneID);
            }
            return;
        }

        if (PanelID < 0 || PanelID >= Panels.Count)
        {
            Debug.LogError("没有对应的界面面板！面板序号：" + PanelID);
            return;
        }
        Cmd_ShowPanel(PanelID);
    }

    private void Cmd_ShowPanel(int PanelID)
    {
        NowPanel = PanelID;
        for (int i = 0; i < Panels.Count; i++)
        {
            Panels[i].SetActive(i == PanelID);
        }
    }
}

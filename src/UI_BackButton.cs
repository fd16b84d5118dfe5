/*
 * Looks up the ButtonManager on the object named 界面UI each frame until one is found; a back press
 * calls Cmd_ButtonDown_PanelActive with -1.
 */
using UnityEngine;


public class UI_BackButton : MonoBehaviour
{
    public ButtonManager Manager;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Manager == null)
        {
            var UIRoot = GameObject.Find("界面UI");
            if (UIRoot != null)
                Manager = UIRoot.GetComponent<ButtonManager>();
        }
    }

    public void Cmd_ButtonDown_Back()
    {
        Manager.Cmd_ButtonDown_PanelActive(-1);
    }
}

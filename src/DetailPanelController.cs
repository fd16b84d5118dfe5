/*
 * Shows the panel object when given an upgrade item and hides it when given null.
 */
using UnityEngine;

public class DetailPanelController : MonoBehaviour
{
    public GameObject Panel;

    public void ShowDetail(LvUpInfo Info)
    {
        if (Info == null)
        {
            Panel.SetActive(false);
            return;
        }
        Panel.SetActive(true);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}

/*
 * Shows the icon while the linked guest is in phase 1 at the front of its line and Timer/KeepTime
 * is still below Rate; otherwise the icon is hidden.
 */
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_SeaGod_Mark : MonoBehaviour
{
    public float Rate;

    public Image Icon;

    public GuestAction Action;

    void Start()
    {
        
    }

    void Update()
    {
        if (Action.GuestPhase == 1 && 
            Action.TopLineActive == true && 
            ((Action.Timer / Action.KeepTime) < Rate))
        {
            Icon.enabled = true;
        }
        else
        {
            Icon.enabled = false;
        }
    }
}

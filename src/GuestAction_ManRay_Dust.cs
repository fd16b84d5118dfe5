/*
 * Keeps an inventory locked (UnableUse) for as long as this object exists. It re-locks the
 * inventory every frame if something clears the flag, and unlocks it with a ChangeEvent notice in
 * OnDestroy. With no inventory assigned, it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class GuestAction_ManRay_Dust : MonoBehaviour
{
    public EventUnit_Inventory CurrectInventory;
    // Start is called before the first frame update
    void Start()
    {
        if (CurrectInventory != null)
        {
            CurrectInventory.UnableUse = true;
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectInventory != null)
        {
            if (CurrectInventory.UnableUse == false)
            {
                CurrectInventory.UnableUse = true;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }
    }

    /// <summary>
    /// Tapping the dust sweeps it away, which unlocks the inventory in OnDestroy.
    /// </summary>
    public void Cmd_ButtonDown_Clean()
    {
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        if (CurrectInventory != null)
        {
            CurrectInventory.UnableUse = false;
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }
}

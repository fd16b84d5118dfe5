using UnityEngine;

using UnityEngine.UI;

public class BurgerThief_UnitHide : MonoBehaviour
{
    public GameObject HideUnit;
    public EventUnit_Inventory inventory;
    public Image TouchZone;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The burger's art is hidden while its parent is the thief's carry point.
        if (this.transform.parent.gameObject.name == "痞老板_物品存储点")
        {
            HideUnit.SetActive(false);
        }
        else
        {
            HideUnit.SetActive(true);
        }

        // A disabled Image receives no raycasts, so the burger cannot be touched while UnableUse
        // is set.
        if (inventory.UnableUse == true)
        {
            TouchZone.enabled = false;
        }
        else
        {
            TouchZone.enabled = true;
        }
    }
}

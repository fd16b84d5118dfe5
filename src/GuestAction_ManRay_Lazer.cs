/*
 * Draws a beam from this object to a target inventory unit, keeps that unit locked while the beam
 * lasts, and then turns it to dust. Start aims and sizes RayUnit once and locks the unit; Update
 * follows the unit, stretches the beam, relocks the unit if it was freed, and counts Timer down.
 * On expiry a shelf unit is replaced by dust, any other unit is emptied and gets dust in its
 * basket slot, and then the beam destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GuestAction_ManRay_Lazer : MonoBehaviour
{
    /// <summary>
    /// Seconds until the beam resolves; Burger is assigned by the spawner before Start runs.
    /// </summary>
    public float Timer = 1.5f;
    public EventUnit_Inventory Burger;
    public Image LazerImage;
    public GameObject Dust_Prefab;

    public GameObject StartPoint;

    public GameObject TargetPoint;

    public RectTransform RayUnit;

    // Start is called before the first frame update
    void Start()
    {
        TargetPoint.transform.position = Burger.gameObject.transform.position;
        Vector2 startingPosition = new Vector2(transform.position.x, transform.position.y);
        Vector2 endPosition = new Vector2(TargetPoint.transform.position.x, TargetPoint.transform.position.y);

        // Vector2.Angle is unsigned (0 to 180), so the sign is set from the side: a target
        // straight to the right gives 90, flipped to -90, which turns the up-pointing beam
        // clockwise onto it.
        float targetAngle = Vector2.Angle(endPosition - startingPosition, Vector2.up);
        if (endPosition.x > startingPosition.x)
        {
            targetAngle = -targetAngle;
        }
        RayUnit.eulerAngles = new Vector3(0, 0, targetAngle);



        RayUnit.transform.position = Vector2.Lerp(startingPosition, endPosition, 0.5F);

        var size = RayUnit.sizeDelta;
        Vector2 startPos = StartPoint.GetComponent<RectTransform>().anchoredPosition;
        Vector2 endPos = TargetPoint.GetComponent<RectTransform>().anchoredPosition;
        size.y = Vector2.Distance(startPos, endPos);
        RayUnit.sizeDelta = size;

        LazerImage.enabled = true;
        Burger.UnableUse = true;
        EventCenter.Instance.ChangeEvent.Invoke();

    }

    // Update is called once per frame
    void Update()
    {
        // Only the length follows the unit each frame; the angle and centre stay as set in Start.
        TargetPoint.transform.position = Burger.gameObject.transform.position;

        var size = RayUnit.sizeDelta;
        Vector2 startPos = StartPoint.GetComponent<RectTransform>().anchoredPosition;
        Vector2 endPos = TargetPoint.GetComponent<RectTransform>().anchoredPosition;
        size.y = Vector2.Distance(startPos, endPos);
        RayUnit.sizeDelta = size;

        if (Burger.UnableUse == false)
        {
            Burger.UnableUse = true;
            EventCenter.Instance.ChangeEvent.Invoke();
        }

        Timer -= Time.deltaTime;
        if (Timer <= 0)
        {
            if (Burger.InventoryID.Contains("货架"))
            {
                int Index = Burger.gameObject.transform.GetSiblingIndex();

                GameObject newdust = Instantiate(Dust_Prefab, Burger.gameObject.transform.parent);

                newdust.transform.position = Burger.transform.position;
                // Reusing the burger's sibling index keeps the dust in the same layout slot and
                // draw order once the burger is destroyed.
                newdust.transform.SetSiblingIndex(Index);
                newdust.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

                Destroy(Burger.gameObject);
            }
            else
            {
                foreach(Data_Trans d in Burger.ItemList)
                {
                    d.Count = 0;
                }

                GameObject newBasket_Grid = GameObject.Find("洗衣篮存储位点_" + Burger.InventoryID);

                GameObject newdust = Instantiate(Dust_Prefab, newBasket_Grid.transform);

                newdust.transform.position = Burger.transform.position;
                newdust.transform.localScale = new Vector3(1, 1, 1);
                newdust.transform.SetSiblingIndex(0);
                newdust.GetComponent<GuestAction_ManRay_Dust>().CurrectInventory = Burger;

                
            }

            EventCenter.Instance.ChangeEvent.Invoke();


            Destroy(this.gameObject);
        }
    }
}

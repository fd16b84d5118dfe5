using UnityEngine;


public class EnterStatus : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; it is read by MapSelect_Manager.Awake to
    /// pick the entry animation.
    /// </summary>
    public static bool FirstEnter;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so a MapSelect_Manager whose Awake runs before this object has started
        // sees the earlier value.
        FirstEnter = true;
    }
}

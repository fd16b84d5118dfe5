using UnityEngine;

/// <summary>
/// Holds a ComboManager reference only; it has no behaviour of its own.
/// </summary>
public class InfinityMode_ComboShow : MonoBehaviour
{
    public ComboManager Manager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

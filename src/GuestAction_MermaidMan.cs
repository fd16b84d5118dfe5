using UnityEngine;

/// <summary>
/// 美人鱼战士：企鹅男孩的同伴
/// Marks the guest that GuestAction_BarnacleBoy looks for by name ("顾客预制体_美人鱼战士(Clone)").
/// PlayerDataManager brings him along with BarnacleBoy (GuestInfo.PartnerType); when BarnacleBoy
/// leaves he leaves too, and when he is gone BarnacleBoy leaves.
/// </summary>
public class GuestAction_MermaidMan : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public GuestAction CurrectGuestAction;

    private void Awake()
    {
        if (CurrectGuestAction == null)
        {
            CurrectGuestAction = GetComponent<GuestAction>();
        }
    }
}

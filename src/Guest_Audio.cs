/*
 * Plays guest voice lines tied to phases. Each frame, Cmd_SoundConfimr checks every entry that is
 * not yet Active and whose CurrectPhase equals the guest's phase. It plays a random clip through
 * GlobalInventory's SpeakEffectPlayer and marks the entry Active. Nothing here clears Active, so
 * each entry sounds once unless other code resets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Guest_Audio : MonoBehaviour
{
    public GuestAction CurrectGuest;
    public List<GuestAudio> AudioList;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        Cmd_SoundConfimr(CurrectGuest, AudioList);
    }

   public static void Cmd_SoundConfimr(GuestAction guest,List<GuestAudio> VoiceList)
    { 
        foreach (var item in VoiceList)
        {
            if(!item.Active && guest.GuestPhase == item.CurrectPhase)
            {
                // If the condition for type 1 (TopLineActive) or type 2 (OrderComplete) is not
                // met, Active stays false and the entry is retried every frame while the phase
                // holds. Any other type plays at once.
                switch (item.SpcialType)  
                {
                    default:
                        item.Active = true;
                        // The int overload of Random.Range excludes the upper bound, so the index
                        // is always valid; an empty CurrectAudio list throws here.
                        GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(item.CurrectAudio[Random.Range(0, item.CurrectAudio.Count)]);
                        break;
                    case 1:
                        if(guest.TopLineActive)
                        {
                            item.Active = true;
                            GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(item.CurrectAudio[Random.Range(0, item.CurrectAudio.Count)]);
                        }
                        break;
                    case 2:
                        if (guest.OrderComplete)
                        {
                            item.Active = true;
                            GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(item.CurrectAudio[Random.Range(0, item.CurrectAudio.Count)]);
                        }
                        break;

                }
                
            }
        }
    }

}
/// <summary>
/// Serializable so entries can be edited in the Inspector list. Active is runtime state written by
/// Cmd_SoundConfimr.
/// </summary>
[System.Serializable]
public class GuestAudio
{
    public bool Active;
    public int CurrectPhase;
    public List<AudioClip> CurrectAudio;
    public int SpcialType;
}

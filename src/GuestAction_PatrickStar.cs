/*
 * Every frame, passes the linked GuestAction and the GuestAudio list set in the inspector to
 * Guest_Audio.Cmd_SoundConfimr. Start is empty.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_PatrickStar : MonoBehaviour
{
    #region 程序组件

    public GuestAction CurrectGuestAction;


    public List<GuestAudio> AudioList;

    #endregion

    void Start()
    {
        
    }

    void Update()
    {
        #region 动态声音

        Guest_Audio.Cmd_SoundConfimr(CurrectGuestAction, AudioList);
        #endregion
    }
}

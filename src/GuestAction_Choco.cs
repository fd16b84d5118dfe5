/*
 * Grants the guest's coin drop once per visit: when the linked GuestAction reaches phase 2 with
 * its order complete, a coin type is chosen and passed to Cmd_CoinDrop_Confirm, and the Active
 * latch blocks any repeat until phase 1 clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;

public class GuestAction_Choco : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;

    [Tooltip("是否触发")]
    public bool Active;

    public AudioClip ChocoAudio;

    // Start is called before the first frame update
    void Start()
    {
        Active = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectAction.GuestPhase == 1)
        {
            if(Active == true)
            {
                Active = false;
            }
        }


        if (CurrectAction.GuestPhase == 2)
        {
            if (CurrectAction.OrderComplete == true)
            {
                if(Active == false)
                {
                    Active = true;

                    // Random.Range with ints excludes the upper bound, so this yields 1, 2 or 3; a
                    // delivered chocolate overrides it with 4.
                    int CoinType = UnityEngine.Random.Range(1, 4);


                    if (CurrectAction.GetChoco == true)
                    {
                        CoinType = 4;
                        GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(ChocoAudio);

                    }

                    CurrectAction.Cmd_CoinDrop_Confirm(CoinType, -1);
                }
                
            }
        }


    }
}

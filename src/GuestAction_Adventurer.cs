/*
 * Watches the linked GuestAction each frame and runs a one-time item sequence. Once the guest is
 * first in line in phase 1 and Timer/KeepTime passes 0.3, it turns on skill mode and starts the
 * "神奇海螺开始中" Spine clip. Phase 21 then grants one "神奇海螺" item. Phase 2 clears both flags so the
 * sequence can run again.
 */
using Sandy;
using UnityEngine;

public class GuestAction_Adventurer : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;
    [Tooltip("拿出神奇海螺")]
    public bool TakeConch;
    [Tooltip("给出海螺")]
    public bool BeenGive;

    public GuestAction_Spine_Adventurer CurrectSpine;

    public void Cmd_GetConch()
    {
        SandyItemManager.Instance.Cmd_AddItem("神奇海螺", 1, gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {

        }
    }

    // Update is called once per frame
    void Update()
    {
      if(!TakeConch)
        {
            if (CurrectAction.GuestPhase == 1)
            {
                if (CurrectAction.TopLineActive)
                {
                    // For example, with KeepTime 10 this fires on the first frame Timer exceeds 3.
                    if(CurrectAction.Timer/CurrectAction.KeepTime > 0.3f)
                    {
                        TakeConch = true;
                        CurrectAction.SkillMode = true;
                        CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "神奇海螺开始中", false);
                        // The Spine script's own TakeConch makes its phase-1 loop switch to the
                        // conch animation once this clip completes.
                        CurrectSpine.TakeConch = true;
                    } 
                }
            }
        }

        if(CurrectAction.GuestPhase == 21)
        {
            if(!BeenGive)
            {
                // The flag is set before the grant, so the item is added once per stay in phase 21
                // rather than on every frame in it.
                BeenGive = true;
                Cmd_GetConch();
            }
        }

        if(CurrectAction.GuestPhase == 2)
        {
            CurrectAction.SkillMode = false;
            TakeConch = false;
            BeenGive = false;

        }




    }
}

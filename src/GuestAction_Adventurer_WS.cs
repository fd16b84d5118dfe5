/*
 * Same phase-driven item sequence as GuestAction_Adventurer. Past 30% of the wait in phase 1 while
 * first in line, it starts skill mode and the conch clip; phase 21 grants one "神奇海螺"; phase 2
 * resets the flags. Start turns the component off when no QuestEventManager exists, so Update
 * never runs in that case.
 */
using Sandy;
using UnityEngine;

public class GuestAction_Adventurer_WS : MonoBehaviour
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
            // Disabling stops Unity from calling Update, so the CurrectAction and CurrectSpine
            // references are never touched.
            enabled = false;
            return;
        }
      
    }

    // Update is called once per frame
    void Update()
    {
        if (!TakeConch)
        {
            if (CurrectAction.GuestPhase == 1)
            {
                if (CurrectAction.TopLineActive)
                {
                    // For example, with KeepTime 10 this fires on the first frame Timer exceeds 3.
                    if (CurrectAction.Timer / CurrectAction.KeepTime > 0.3f)
                    {
                        TakeConch = true;
                        CurrectAction.SkillMode = true;
                        CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "神奇海螺开始中", false);
                        CurrectSpine.TakeConch = true;
                    }
                }
            }
        }

        if (CurrectAction.GuestPhase == 21)
        {
            if (!BeenGive)
            {
                // The flag is set before Cmd_GetConch, so only one item is added per stay in phase
                // 21.
                BeenGive = true;
                Cmd_GetConch();
            }
        }

        if (CurrectAction.GuestPhase == 2)
        {
            CurrectAction.SkillMode = false;
            TakeConch = false;
            BeenGive = false;

        }
    }
}

/*
 * Scales a guest's wait by a mode-dependent rate and ties its departure to a partner guest found
 * by object name. Start picks the _Type00 or _Type01 values from QuestData_Calculator.PlayerMode,
 * and the first Update multiplies BaseKeepTime once. Update then searches for the partner each
 * frame until it is found. After that, this guest entering phase 2 pushes the partner to phase 2.
 * A partner that was found and later destroyed pushes this guest to phase 2.
 */
using Sandy;
using Spine.Unity;
using UnityEngine;

public class GuestAction_BarnacleBoy : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public GuestAction CurrectGuestAction;

    [Header("海绵宝宝模式：技能相关数值——————————")]
    [Tooltip("企鹅男孩的等待时间是正常的百分之多少")]
    public float KeepTimeRate_Type00;
    [Tooltip("企鹅男孩吃东西的时间")]
    public float EatingTime_Type00;
    [Header("金哥模式：技能相关数值————————————")]
    [Tooltip("企鹅男孩的等待时间是正常的百分之多少")]
    public float KeepTimeRate_Type01;
    [Tooltip("企鹅男孩吃东西的时间")]
    public float EatingTime_Type01;

    [Tooltip("企鹅男孩的等待时间是正常的百分之多少")]
    [HideInInspector]
    public float KeepTimeRate;
    [Tooltip("企鹅男孩吃东西的时间")]
    [HideInInspector]
    public float EatingTime;
    [Tooltip("持续时间确认")]
    [HideInInspector]
    public bool KeepTimeConfirm;


    [Tooltip("是否找到美人鱼战士的脚本逻辑")]
    [HideInInspector]
    bool Find;
    [Tooltip("美人鱼战士的脚本逻辑")]
    [HideInInspector]
    public GuestAction_MermaidMan MermaidManLogic;
    void Start()
    {

      if(QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
       
        // Only PlayerMode 1 selects the _Type01 values; every other mode uses _Type00.
        if(QuestData_Calculator.Instance.PlayerMode != 1)
        {
            KeepTimeRate = KeepTimeRate_Type00;
            EatingTime = EatingTime_Type00;
        }
        else
        {
            KeepTimeRate = KeepTimeRate_Type01;
            EatingTime = EatingTime_Type01;
        }




    }

    // Update is called once per frame
    void Update()
    {
       // Runs in the first Update, after Start has set KeepTimeRate. The flag keeps the
       // multiplication to one pass: BaseKeepTime 20 at rate 0.5 becomes 10, and without the flag
       // it would keep halving every frame.
       if(!KeepTimeConfirm)
        {
            KeepTimeConfirm = true;
            CurrectGuestAction.BaseKeepTime = CurrectGuestAction.BaseKeepTime * KeepTimeRate;
            
        }


       
       

        // The name must equal the instantiated clone's name exactly, and GameObject.Find repeats
        // every frame until it matches.
        if (!Find && MermaidManLogic == null)
        {
            if (GameObject.Find("顾客预制体_美人鱼战士(Clone)") != null)
            {
                MermaidManLogic = GameObject.Find("顾客预制体_美人鱼战士(Clone)").GetComponent<GuestAction_MermaidMan>();
                Find = true;
            }
        }


       if(MermaidManLogic != null)
        {
            // Phase 2 propagates only from this guest to the partner; the check against 2 avoids
            // rewriting the phase every frame.
            if(CurrectGuestAction.GuestPhase == 2 && MermaidManLogic.CurrectGuestAction.GuestPhase != 2)
            {
                MermaidManLogic.CurrectGuestAction.GuestPhase = 2;
            }
        }
        // Find with a null reference means the partner existed and is gone, since Unity's ==
        // reports destroyed components as null.
        if (MermaidManLogic == null && Find)
        {
            if (CurrectGuestAction.GuestPhase != 2)
            {
                CurrectGuestAction.GuestPhase = 2;
            }

        }
        
        
    }
}

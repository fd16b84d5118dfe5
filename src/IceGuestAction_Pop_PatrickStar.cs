/*
 * Shows a payment bubble over a guest only while the guest's GuestPhase equals CurrectPhace, and
 * hides the icon in every other phase. The sprite and bubble size come from the PaySelectionIcon
 * entry indexed by the guest's PaySelection. They are rebuilt only on frames where that value
 * differs from the cached PaySelection_LocalSave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_Pop_PatrickStar : MonoBehaviour
{
    /// <summary>
    /// 逻辑组件
    /// </summary>
    [Tooltip("引用的角色逻辑")]
    public IceGuestAction Action;

    /// <summary>
    /// 冒泡图标
    /// </summary>
    [Tooltip("图标")]
    public Image Icon;

    /// <summary>
    /// 冒泡框元件
    /// </summary>
    public RectTransform Rect;

    /// <summary>
    /// 付款项的美术元件
    /// </summary>
    [Tooltip("付款项的美术元件")]
    public List<GivePayInfo> PaySelectionIcon;

    /// <summary>
    /// 对应的阶段
    /// </summary>
    [Tooltip("对应的阶段")]
    public int CurrectPhace;

    /// <summary>
    /// 本地记录的付款项
    /// </summary>
    [Tooltip("本地记录的付款项")]
    public int PaySelection_LocalSave;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //状态刷新
        if(Action.GuestPhase == CurrectPhace)
        {
            this.Icon.enabled = true;
            //冒泡刷新
            if (this.PaySelection_LocalSave != this.Action.PaySelection)
            {
                this.PaySelection_LocalSave = Action.PaySelection;
                // Only selections 0 to 3 have a case, so case 3 needs PaySelectionIcon to hold at
                // least four items. Any other value updates the cache but keeps the previous
                // sprite and size.
                switch (Action.PaySelection)
                {
                    case 0:
                        Icon.sprite = PaySelectionIcon[0].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[0].Size;
                        break;
                    case 1:
                        Icon.sprite = PaySelectionIcon[1].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[1].Size;
                        break;
                    case 2:
                        Icon.sprite = PaySelectionIcon[2].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[2].Size;
                        break;
                    case 3:
                        Icon.sprite = PaySelectionIcon[3].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[3].Size;
                        break;
                }
            }
        }
        else
        {
            this.Icon.enabled = false;
        }
    }
}

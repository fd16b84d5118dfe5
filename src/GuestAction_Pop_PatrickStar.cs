/*
 * Shows a payment icon only while the linked guest's GuestPhase equals CurrectPhace, and hides it
 * in all other phases. While the icon is shown, Action.PaySelection is compared with a locally
 * saved copy. The sprite and the RectTransform size change only when the two differ, so the Image
 * is not rewritten every frame. GivePayInfo is one inspector entry holding a label, a sprite and a
 * size.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuestAction_Pop_PatrickStar : MonoBehaviour
{
    #region 程序组件

    [Tooltip("引用的角色逻辑")]
    public GuestAction Action;

    #endregion

    #region 制作组件

    [Tooltip("图标")]
    public Image Icon;

    public RectTransform Rect;

    [Tooltip("付款项的美术元件")]
    public List<GivePayInfo> PaySelectionIcon;

    [Tooltip("对应的阶段")]
    public int CurrectPhace;
    #endregion

    #region 设定值

    [Tooltip("本地记录的付款项")]
    public int PaySelection_LocalSave;

    #endregion

    void Start()
    {

    }

    void Update()
    {
        if (Action.GuestPhase == CurrectPhace)
        {
            Icon.enabled = true;

            if (PaySelection_LocalSave != Action.PaySelection)
            {
                PaySelection_LocalSave = Action.PaySelection;

                // Values 0 to 3 index PaySelectionIcon directly, so the list needs at least four
                // entries. Any other value is saved here but leaves the icon as it was.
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
            Icon.enabled = false;
        }
    }
}

[Serializable]
public class GivePayInfo
{
    public string Name;

    public Sprite SpriteInfo;

    public Vector2 Size;

    public GivePayInfo() { }
}

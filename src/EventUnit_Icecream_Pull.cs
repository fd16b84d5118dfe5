using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冰淇淋桶的口味
/// A tub of ice cream and its flavour. NowFavor 0 is plain; a flavour station sets NowFavor and
/// ChangeFavor, and the tub then turns to that flavour's colour over ColorChangeTime (ColorChange).
/// The ice cream shows (IcecreamArt) only while the tub holds some; an emptied tub is plain again,
/// so the machine's next batch can take a new flavour.
/// </summary>
public class EventUnit_Icecream_Pull : MonoBehaviour
{
    [Header("冰淇淋桶——————————————————————")]
    [Tooltip("冰淇淋桶的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("冰淇淋的物品ID")]
    public string ItemID;
    [Tooltip("桶里冰淇淋的图片")]
    public Image IcecreamArt;

    [Header("口味——————————————————————")]
    [Tooltip("当前口味，0为原味")]
    public int NowFavor;
    [Tooltip("刚加了口味")]
    public bool ChangeFavor;
    [Tooltip("正在变色")]
    public bool ColorChange;
    [Tooltip("原味的颜色")]
    public Color BaseColor = Color.white;
    [Tooltip("各口味的颜色，第N个是口味N")]
    public List<Color> FavorColor = new List<Color>();
    [Tooltip("变色用时")]
    public float ColorChangeTime = 0.5f;
    [Tooltip("变色计时器")]
    public float ColorChangeTimer;

    private void Update()
    {
        IcecreamArt.enabled = CurrectInventory.Cmd_ReturnCount(ItemID) > 0;
        if (!IcecreamArt.enabled)
        {
            // 桶空了，口味清掉
            NowFavor = 0;
            ChangeFavor = false;
            ColorChange = false;
            IcecreamArt.color = BaseColor;
            return;
        }

        if (ChangeFavor)
        {
            ChangeFavor = false;
            ColorChange = true;
            ColorChangeTimer = 0;
        }
        if (ColorChange)
        {
            ColorChangeTimer += Time.deltaTime;
            IcecreamArt.color = Color.Lerp(BaseColor, FavorColor[NowFavor - 1], ColorChangeTimer / ColorChangeTime);
            if (ColorChangeTimer >= ColorChangeTime)
            {
                ColorChange = false;
            }
        }
    }
}

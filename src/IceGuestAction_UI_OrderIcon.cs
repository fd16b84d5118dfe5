/*
 * Draws one item of a guest's order as an icon and removes itself once that item leaves the order.
 * Each frame, Update checks that CurrectOrder is still in CurrectOrderData.Info. When it is gone,
 * the icon destroys its GameObject and sets RefreshCount to 2 on the parent
 * IceGuestAction_UI_Order. Cmd_RefreshIconStatus hides the icon parts and shows the one chosen by
 * IconType and that type's own field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_UI_OrderIcon : MonoBehaviour
{
    /// <summary>
    /// 图标类型。
    /// 0：冰淇淋球  1：包装  2：小料  3：松饼
    /// </summary>
    [Tooltip("图标类型。\n0：冰淇淋球  1：包装  2：小料  3：松饼")]
    public int IconType;

    /// <summary>
    /// 数量
    /// </summary>
    [Tooltip("数量")]
    public int Count;

    /// <summary>
    /// 对应的订单信息
    /// </summary>
    [Tooltip("对应的订单信息")]
    public Order CurrectOrderData;

    /// <summary>
    /// 对应的订单
    /// </summary>
    [Tooltip("对应的标准订单")]
    public OrderInfo CurrectOrder;

    [Header("冰淇淋相关变量————————————————")]
    /// <summary>
    /// 冰淇淋划片
    /// </summary>
    public Image IceImage;

    /// <summary>
    /// 冰淇淋类型
    /// </summary>
    [Tooltip("冰淇淋口味类型")]
    public int IceFavor;

    /// <summary>
    /// 对应的颜色列表
    /// </summary>
    public List<Color> FavorColor;

    [Header("包装相关变量—————————————————")]

    /// <summary>
    /// 包装类型
    /// </summary>
    public int PackType;

    /// <summary>
    /// 包装图片
    /// </summary>
    public Image ConeImage;

    /// <summary>
    /// 盒装图片
    /// </summary>
    public Image BoxImage;

    [Header("小料相关变量—————————————————")]
    /// <summary>
    /// 小料ID
    /// </summary>
    public string IngredientID;

    /// <summary>
    /// 星星图标
    /// </summary>
    public GameObject Image_Star;

    /// <summary>
    /// 华夫饼图标
    /// </summary>
    public GameObject Image_Waffle;

    /// <summary>
    /// 樱桃图标
    /// </summary>
    public GameObject Image_Cherry;

    /// <summary>
    /// 香蕉图标
    /// </summary>
    public GameObject Image_Banana;

    [Header("松饼相关变量—————————————————")]
    /// <summary>
    /// 松饼图标
    /// </summary>
    [Tooltip("松饼图标")]
    public GameObject Image_Pancake;

    /// <summary>
    /// 双份松饼图标
    /// </summary>
    public GameObject Image_DoublePancake;


    public void Update()
    {
        if (!CurrectOrderData.Info.Contains(CurrectOrder))
        {
            // Destroy takes effect at the end of the frame, so the parent lookup below still finds
            // the order view.
            Destroy(this.gameObject);
            //通知父级进行刷新
            this.GetComponentInParent<IceGuestAction_UI_Order>().RefreshCount = 2;
        }
    }

    public void Cmd_RefreshIconStatus()
    {
        // Hiding the parts first means only the part for the current type shows.
        // Image_DoublePancake is handled only in the pancake case.
        this.IceImage.enabled = false;
        this.ConeImage.enabled = false;
        this.BoxImage.enabled = false;
        this.Image_Star.SetActive(false);
        this.Image_Waffle.SetActive(false);
        this.Image_Cherry.SetActive(false);
        this.Image_Banana.SetActive(false);
        this.Image_Pancake.SetActive(false);
        switch (IconType)
        {
            case 0:
                this.IceImage.enabled = true;
                // IceFavor indexes FavorColor directly, so it must be below the list's count. For
                // example, IceFavor 2 tints the scoop with FavorColor[2].
                this.IceImage.color = this.FavorColor[IceFavor];
                break;
            case 1:
                // PackType 1 shows the cone and 2 shows the box. Any other value leaves both
                // hidden.
                switch (PackType)
                {
                    case 1:
                        this.ConeImage.enabled = true;
                        break;
                    case 2:
                        this.BoxImage.enabled = true;
                        break;
                }
                break;
            case 2:
                // IngredientID is matched by exact string, so an ID outside these four shows no
                // topping.
                switch (IngredientID)
                {
                    case "冰淇淋星星":
                        this.Image_Star.SetActive(true);
                        break;
                    case "冰淇淋华夫饼":
                        this.Image_Waffle.SetActive(true);
                        break;
                    case "冰淇淋樱桃":
                        this.Image_Cherry.SetActive(true);
                        break;
                    case "冰淇淋香蕉":
                        this.Image_Banana.SetActive(true);
                        break;
                }
                break;
            case 3:
                this.Image_Pancake.SetActive(true);
                // Only a count of 1 hides the double-pancake image. For any other count, that
                // image keeps its current active state.
                if (Count == 1)
                {
                    this.Image_DoublePancake.SetActive(false);
                }
                break;
        }
    }
}

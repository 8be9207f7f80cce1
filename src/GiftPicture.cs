/*
 * Sorts a price tag into black or white styling: tags 1 and 2 set the black flag, tag 3 sets the
 * white one, and any other tag leaves both false.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftPicture : MonoBehaviour
{
    /// <summary>
    /// 黑色文本
    /// </summary>
    public Text m_priceBlack;
    /// <summary>
    /// 新手礼包白色文本
    /// </summary>
    public Text m_priceWhite;
    /// <summary>
    /// 特惠礼包白色(原价)文本
    /// </summary>
    public Text m_priceWhiteOld;
    /// <summary>
    /// 限时礼包钻石价格
    /// </summary>
    public Text m_diamondPrice;

    public void InitView(int tag)
    {
        bool isBlack = false;
        bool isWhite = false;

        switch (tag)
        {
            case 1:
            case 2:
                {
                    isBlack = true;
                }
                break;
            case 3:
                {
                    isWhite = true;
                }
                break;
        }
    }
}

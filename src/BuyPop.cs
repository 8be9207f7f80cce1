using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-battle buy pop-up: the price it asks.
/// </summary>
public class BuyPop : MonoBehaviour
{
    public Text m_tfPrice;

    private int _priceNum;

    public int PriceNum
    {
        get { return _priceNum; }
        set
        {
            _priceNum = value;
            m_tfPrice.text = value.ToString();
        }
    }
}

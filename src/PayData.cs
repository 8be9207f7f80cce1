/// <summary>
/// A payment: what it buys, its product id, name and price.
/// </summary>
public class PayData
{
    public PayType _payType;
    public string _payId;
    public string payName = string.Empty;
    public double value;
}

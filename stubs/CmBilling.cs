// Stand-in for China Mobile's carrier billing SDK (CmBillingAndroid). No payment is possible here:
// DoBilling always answers unpaid, on a later frame, through a message to the object and callback
// the script names, with "<payCode>|0" (the script's payCallBack reads field 1; "1" would be paid).
// Only a test's own call to PayForNextCallInTest makes the next DoBilling answer paid.
using UnityEngine;

public class CmBillingAndroid
{
    static readonly CmBillingAndroid _instance = new CmBillingAndroid();
    static bool _payNext;

    public static CmBillingAndroid Instance => _instance;

    /// <summary>For tests only: the next DoBilling (and only that one) answers paid.</summary>
    public static void PayForNextCallInTest() => _payNext = true;

    public void InitializeApp() => Debug.Log("CmBilling: InitializeApp");

    public void DoBilling(bool useSms, bool isRepeated, string payCode, string cpParam, string gameObjectName, string callbackName)
    {
        bool paid = _payNext;
        _payNext = false;
        Debug.Log("CmBilling: DoBilling " + payCode + " -> " + (paid ? "paid (test)" : "unpaid"));
        SdkMainThread.SendMessage(gameObjectName, callbackName, payCode + "|" + (paid ? "1" : "0"));
    }

    public void ExitWithUI()
    {
        Debug.Log("CmBilling: ExitWithUI");
        Application.Quit();
    }
}

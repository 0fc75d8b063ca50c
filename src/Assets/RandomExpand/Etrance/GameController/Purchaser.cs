using CommonWorkFlow;
using UnityEngine;

/// <summary> 内购：商品序号 -> 商品 ID，经 UnityEngine.Purchasing.Store 购买，付款成功回调 1，否则 0 </summary>
public class Purchaser : MonoBehaviour
{
    private const string ProductPrefix = "com.cyvabex.newvehicle.";

    private static string GetProductID(int index)
    {
        switch (index)
        {
            case 0: return "Once100G";
            case 1: return "100G";
            case 2: return "265G";
            case 3: return "550G";
            case 4: return "1150G";
            case 5: return "3125G";
            case 6: return "7500G";
            case 7: return "NOADS";
            case 8: return "Gift600";
            case 9: return "Gift300";
            case 10: return "Gift1500";
            case 11: return "15000G";
            default: return null;
        }
    }

    public void DoIapPurchase(int index, Callback<int> callback)
    {
        string id = GetProductID(index);
        if (id == null)
        {
            Debug.LogError("Purchaser: unknown product index " + index);
            if (callback != null) callback(0);
            return;
        }
        UnityEngine.Purchasing.Store.Purchase(ProductPrefix + id.ToLower(), paid =>
        {
            if (callback != null) callback(paid ? 1 : 0);
        });
    }
}

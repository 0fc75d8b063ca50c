/*
 * Maps a product index to a store product ID, starts the purchase and reports the outcome to the
 * caller as 1 when paid and 0 otherwise.
 */
using CommonWorkFlow;
using UnityEngine;

/// <summary> 内购：商品序号 -> 商品 ID，经 UnityEngine.Purchasing.Store 购买，付款成功回调 1，否则 0 </summary>
public class Purchaser : MonoBehaviour
{
    private const string ProductPrefix = "com.cyvabex.newvehicle.";

    // 序号 8、9、10 是每日礼包（UIGameGift 用 8 + giftID）
    private static readonly string[] ProductIDs =
    {
        "Once100G", "100G", "265G", "550G", "1150G", "3125G", "7500G", "NOADS", "Gift600", "Gift300", "Gift1500", "15000G"
    };

    public void DoIapPurchase(int index, Callback<int> callback)
    {
        // The ID is the prefix plus the lowercased table entry; an index outside 0..11 throws
        // before the store is called.
        UnityEngine.Purchasing.Store.Purchase(ProductPrefix + ProductIDs[index].ToLower(), paid =>
        {
            callback(paid ? 1 : 0);
        });
    }
}

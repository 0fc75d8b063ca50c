// Stand-in for the in-app purchase store (UnityEngine.Purchasing): every purchase answers unpaid, unless a test called
// PayNextPurchase() first (then the next one is paid).
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool _payNext;
        public static void PayNextPurchase() { _payNext = true; }
        public static void Purchase(string productId, Action<bool> done)
        {
            bool paid = _payNext;
            _payNext = false;
            Console.Error.WriteLine("Store purchase " + productId + (paid ? " paid" : " unpaid"));
            done?.Invoke(paid);
        }
    }
}

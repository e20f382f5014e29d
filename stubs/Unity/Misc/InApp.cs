// Stand-in for the in-app billing plugin (InAppManager, PurchasableItem). It answers unpaid: a
// purchase is printed and kept pending, and never completes on its own. Only a test may
// complete one, with TestCompletePurchase (nothing in the game or the Player calls it).
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchasableItem { }

public class InAppManager : MonoBehaviour
{
    /// <summary>Purchases asked for and not answered: product id and the game's callback (json, signature).</summary>
    public static readonly List<KeyValuePair<string, Action<string, string>>> Pending = new List<KeyValuePair<string, Action<string, string>>>();

    public void Purchase_Product(string productId, Action<string, string> purchasedComplete)
    {
        Debug.Log("[billing] purchase " + productId + " asked: not paid");
        Pending.Add(new KeyValuePair<string, Action<string, string>>(productId, purchasedComplete));
    }

    /// <summary>For tests only: the store reports the oldest pending purchase as paid.</summary>
    public static bool TestCompletePurchase(string json, string signature)
    {
        if (Pending.Count == 0) return false;
        Action<string, string> done = Pending[0].Value;
        Pending.RemoveAt(0);
        done(json, signature);
        return true;
    }
}

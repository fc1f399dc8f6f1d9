// Stand-in for the store SDK (Prime31 IAP), which cannot run here. Every purchase answers unpaid,
// unless a test's own call has set it to pay; no start, setting or date sets it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;

        public override string ToString() { return productId; }
    }

    public static class IAP
    {
        internal static bool pays;

        public static void init(string androidPublicKey) { Debug.Log("Store started"); }

        // Product data from the SKUs of the running platform.
        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            string[] ids = Application.platform == RuntimePlatform.Android ? androidSkus : iosProductIdentifiers;
            completionHandler(ids.Select(id => new IAPProduct { productId = id }).ToList());
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler) { Purchase(productId, completionHandler); }

        public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler) { Purchase(productId, completionHandler); }

        static void Purchase(string productId, Action<bool, string> completionHandler)
        {
            Debug.Log("Store: " + productId + (pays ? " paid" : " not paid"));
            completionHandler(pays, pays ? string.Empty : "Payment declined");
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            var list = obj as IEnumerable;
            Debug.Log(list == null || obj is string ? obj : string.Join(", ", list.Cast<object>()));
        }
    }
}

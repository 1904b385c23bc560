// Stand-in for Unity IAP, not Unity's code: a billing stand-in that answers unpaid; only a test may set paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        static Store()
        {
            Engine.onReset += paid.Clear;
        }

        public static void SetPaid(string productId, bool isPaid)
        {
            if (isPaid)
            {
                paid.Add(productId);
            }
            else
            {
                paid.Remove(productId);
            }
        }

        public static bool Buy(string productId)
        {
            return paid.Contains(productId);
        }

        public static bool Restore(string productId)
        {
            return paid.Contains(productId);
        }

        public static string Title(string productId)
        {
            return productId;
        }

        public static string Price(string productId)
        {
            // Every product gets the same fixed price text here; Unity IAP reports each store's
            // localized price in the product metadata.
            return "0.99 €";
        }
    }
}

// Stand-in for Unity IAP, not Unity's code: a billing stand-in that answers unpaid; only a test may set paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static readonly Dictionary<string, string[]> products = new Dictionary<string, string[]>();
        static readonly HashSet<string> paid = new HashSet<string>();

        static Store()
        {
            Engine.onReset += paid.Clear;
        }

        public static void AddProduct(string productId, string title, string price)
        {
            products[productId] = new[] { title, price };
        }

        // For tests only.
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
            return products.TryGetValue(productId, out string[] p) ? p[0] : productId;
        }

        public static string Price(string productId)
        {
            return products.TryGetValue(productId, out string[] p) ? p[1] : "0.99 €";
        }
    }
}

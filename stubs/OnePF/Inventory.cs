// Stand-in for the OpenIAB (OnePF) billing plug-in: purchases and the inventory of owned ones.
using System.Collections.Generic;

namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; set; }
        /// <summary>0 = purchased (owned).</summary>
        public int PurchaseState { get; set; }
        public string DeveloperPayload { get; set; }

        public override string ToString()
        {
            return string.Format("Purchase(Sku={0}, PurchaseState={1}, DeveloperPayload={2})", Sku, PurchaseState, DeveloperPayload);
        }
    }

    public class Inventory
    {
        private readonly List<Purchase> mPurchases = new List<Purchase>();

        /// <summary>A copy of the owned purchases.</summary>
        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(mPurchases);
        }

        internal void Add(Purchase purchase) { mPurchases.Add(purchase); }
        internal bool Remove(Purchase purchase) { return mPurchases.Remove(purchase); }
        internal void Clear() { mPurchases.Clear(); }
    }
}

/*
 * Persists the list of unconfirmed store purchases in one save file, loading it at Init and
 * rewriting the whole list after every change.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Keeps the store purchases the server has not confirmed yet, so they are sent again after a
    /// restart.
    /// </summary>
    public class PurchaseDataSaver : PermanentSingleton
    {
        private const string SaveFileName = "PurchasesBlockRoom";

        public List<PurchaseSaveData> Purchases { get; private set; }

        public override void Init()
        {
            PurchasesSaveData data = DataSaver.Load<PurchasesSaveData>(SaveFileName);
            // A missing file, or a file without a purchases array, starts an empty list.
            Purchases = new List<PurchaseSaveData>(data != null && data.purchases != null ? data.purchases : new PurchaseSaveData[0]);
        }

        public void Add(PurchaseSaveData purchase)
        {
            Purchases.Add(purchase);
            Save();
        }

        public void Remove(string orderId)
        {
            // Every entry with this order id is removed, and the file is rewritten only if at
            // least one was.
            if (Purchases.RemoveAll(purchase => purchase.orderId == orderId) > 0)
            {
                Save();
            }
        }

        private void Save()
        {
            DataSaver.Save(new PurchasesSaveData { purchases = Purchases.ToArray() }, SaveFileName);
        }
    }
}

/*
 * Keeps one lazily created instance that records item ids with their kind and passes purchases and
 * product queries on to Services.AppStore. Set pGlobalAppNum and register items before Init,
 * because Init reads both when it connects. Init runs once. Both Init and RegFindBoughtDelay
 * funnel into ReportBought, which filters the store's restored ids through the registered items.
 * Whichever of the two comes second triggers the report, so the bought callback fires whether it
 * is set before or after Init.
 */
using System.Collections.Generic;

namespace RENLAVO
{
    /// <summary>
    /// In-app purchases, handed on to the app store. Items are registered before Init; Init
    /// connects to the store and reports the items it finds already bought.
    /// </summary>
    public class DDIap : IDDIAP
    {
        private static DDIap sIap;

        public static DDIap sInstance
        {
            get
            {
                if (sIap == null)
                {
                    sIap = new DDIap();
                }
                return sIap;
            }
        }

        public int pGlobalAppNum { get; set; }

        /// <summary>
        /// Maps each registered id to its kind. Registering an id again overwrites its kind instead
        /// of adding a second entry. Only ids in this map can be bought or reported.
        /// </summary>
        private readonly Dictionary<string, DDIAPItemType> mItems = new Dictionary<string, DDIAPItemType>();
        private IDDIAPCallback.OnBought mOnBought;
        /// <summary>
        /// Set by the first Init. Later Init calls return at once, and it tells RegFindBoughtDelay
        /// whether to report now or leave it to Init.
        /// </summary>
        private bool mInited;

        public void RegComsumable可消耗(string aItemID)
        {
            mItems[aItemID] = DDIAPItemType.ConsumableItem;
        }

        public void RegNonComsumable不可消耗(string aItemID)
        {
            mItems[aItemID] = DDIAPItemType.NonConsumableItem;
        }

        public void RegSubscription订阅(string aItemID)
        {
            mItems[aItemID] = DDIAPItemType.SubscriptionItem;
        }

        /// <summary>
        /// aOnBought gets every bought item the store reports once Init has connected.
        /// </summary>
        public void RegFindBoughtDelay(IDDIAPCallback.OnBought aOnBought)
        {
            mOnBought = aOnBought;
            if (mInited)
            {
                ReportBought();
            }
        }

        public void RestoreImmediately(IDDIAPCallback.OnRestore aOnRestore)
        {
            // This does not check mInited. For example, if the store restores A and B but only A
            // is registered, the bought callback gets A and aOnRestore gets true.
            int count = ReportBought();
            if (aOnRestore != null)
            {
                aOnRestore(count > 0);
            }
        }

        public void Buy(string aItemID, IDDIAPCallback.OnBuy aOnBuy)
        {
            // For an unregistered id the && short-circuits, so Purchase is never called and aOnBuy
            // gets false.
            bool ok = mItems.ContainsKey(aItemID) && Services.AppStore.Purchase(aItemID);
            if (aOnBuy != null)
            {
                aOnBuy(aItemID, ok);
            }
        }

        public bool HasProductInfo()
        {
            return Services.AppStore.HasProductInfo();
        }

        public string GetProductName(string aItemID)
        {
            return Services.AppStore.GetProductName(aItemID);
        }

        public string GetProductPrice(string aItemID)
        {
            return Services.AppStore.GetProductPrice(aItemID);
        }

        public void Init()
        {
            if (mInited)
            {
                return;
            }
            mInited = true;
            // This is the only place pGlobalAppNum and the registered ids are passed to the store.
            Services.AppStore.Connect(pGlobalAppNum, mItems.Keys);
            if (mOnBought != null)
            {
                ReportBought();
            }
        }

        /// <summary>
        /// Hands each registered item the store restores to the bought callback; returns how many.
        /// </summary>
        private int ReportBought()
        {
            int count = 0;
            foreach (string id in Services.AppStore.Restore())
            {
                // Ids that were not registered here are neither counted nor reported.
                if (!mItems.ContainsKey(id))
                {
                    continue;
                }
                // The count is kept even when there is no bought callback, because
                // RestoreImmediately's result depends on it.
                count++;
                if (mOnBought != null)
                {
                    mOnBought(id);
                }
            }
            return count;
        }
    }
}

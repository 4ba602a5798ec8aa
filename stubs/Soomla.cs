// Stand-in for the Soomla store (Soomla, Soomla.Store), a billing service: it keeps the catalogue and
// answers every market purchase unpaid. Only a test's own call (GiveItem, or raising OnItemPurchased)
// gives an item. Balances are kept with the saved values.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla {
	public abstract class SoomlaEntity {
		public readonly string ID;
		protected SoomlaEntity (string id) { ID = id; }
	}
}

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public abstract class VirtualItem : SoomlaEntity {
		protected VirtualItem (string id) : base (id) { }
		public string ItemId => ID;
	}
	public class PurchaseWithMarket {
		/// <summary>
		/// Product id and price are dropped in this stub, whereas Soomla's PurchaseWithMarket keeps
		/// them as the item's market entry.
		/// </summary>
		public PurchaseWithMarket (string productId, double price) { }
	}
	public abstract class PurchasableVirtualItem : VirtualItem {
		protected PurchasableVirtualItem (string id) : base (id) { }
	}
	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood (string id) : base (id) { }
	}
	public class LifetimeVG : VirtualGood {
		public LifetimeVG (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base (itemId) { }
	}
	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency (string name, string description, string itemId) : base (itemId) { }
	}
	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public VirtualCurrencyPack (string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType) : base (itemId) { }
	}
	public class VirtualCategory { }

	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException (string itemId) : base ("no item " + itemId + " in the store") { }
	}

	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
	}

	public static class SoomlaStore {
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem> ();
		public static bool Initialized { get; private set; }
		public static bool Initialize (IStoreAssets storeAssets) {
			items = storeAssets.GetCurrencies ().Concat<VirtualItem> (storeAssets.GetCurrencyPacks ()).Concat (storeAssets.GetGoods ()).ToDictionary (i => i.ItemId);
			Console.WriteLine ($"Store: {storeAssets.GetCurrencies ().Length} currency, {storeAssets.GetCurrencyPacks ().Length} pack, {storeAssets.GetGoods ().Length} good, {storeAssets.GetCategories ().Length} categories: {string.Join (", ", items.Keys)}");
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized?.Invoke ();
			return true;
		}
	}

	public static class StoreInventory {
		public static int GetItemBalance (string itemId) => PlayerPrefs.GetInt ("balance " + itemId);
		public static void GiveItem (string itemId, int amount) => PlayerPrefs.SetInt ("balance " + itemId, GetItemBalance (itemId) + amount);
		/// <summary>The market answers unpaid: nothing is given and nothing is raised.</summary>
		public static void BuyItem (string itemId) {
			if (!SoomlaStore.items.ContainsKey (itemId))
				throw new VirtualItemNotFoundException (itemId);
			Console.WriteLine ("Store: " + itemId + " asked of the market: unpaid, nothing given");
		}
	}
}

/*
 * Builds the in-game store catalog for the Soomla Store plugin: one lifetime good sold through the
 * platform market for 2.99, one virtual currency, and one pack granting 10 of that currency for
 * 0.99. The IStoreAssets getters wrap these shared static objects in fresh arrays.
 */
using Soomla;
using Soomla.Store;
using UnityEngine;

public class SoomlaIAPScript : MonoBehaviour, IStoreAssets {

	public static string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";

	//COINS
	public static string COINS_ID = "coins_id";
	public static string COINS_PACK10_ID = "coins10_ID";

	/// <summary>
	/// A lifetime good is bought once through the market product id given here.
	/// </summary>
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"Unlock All Cars",                         // name
		"Lets unlock everything and have more fun with this game!", // description
		NO_ADS_LIFETIME_PRODUCT_ID,               // item id
		new PurchaseWithMarket("com.pelritia.campervan.carsimulator.unlockall", 2.99)
	);

	public static VirtualCurrency COINS = new VirtualCurrency(
		"Coins",                                // name
		"My Coins",                   // description
		COINS_ID                                 // item id
	);

	/// <summary>
	/// The pack names its currency by the COINS_ID string, so this id must match the currency's
	/// item id.
	/// </summary>
	public static VirtualCurrencyPack COINS10 = new VirtualCurrencyPack(
		"10 Pack",                                   // name
		"10 coins",                // description
		COINS_PACK10_ID,                          // item id
		10,                                         // number of currencies in the pack
		COINS_ID,                                // the currency associated with this pack
		new PurchaseWithMarket("com.game.pack10", .99)

	);

	/// <summary>
	/// Fixed catalog version, always 0.
	/// </summary>
	public int GetVersion() {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{COINS};
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{NO_ADS_LTVG};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] { COINS10};
	}

	/// <summary>
	/// No categories; an empty array is returned rather than null.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}

}

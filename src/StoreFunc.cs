/*
 * A plain class, not a MonoBehaviour, bound to the shop list by init. It asks AppStore for prices;
 * for a purchase it shows the loading cover, buys the product at storeIDNum and sends success or
 * failure back to the list.
 */
using System;
using UnityEngine;

/// <summary>
/// ストア課金（ファイアソードのセット購入）。StoreAndroidFuncとStoreIOSFuncが使う。ストアへの問い合わせはAppStoreを通す。
/// 支払い済みならShopParameMane.buyCrystal_Successで付与し、buyCrystal_CheckEndで獲得ウィンドウを出す。
/// </summary>
public class StoreFunc {
	/// <summary>
	/// サーバーの課金チェック設定（chKak）。SarberInfoが書く
	/// </summary>
	public int checkServer;

	ListShopContentMane listShopC;

	public void init(ListShopContentMane listShopC){
		this.listShopC = listShopC;
		//ストアの価格表記を取得
		AppStore.RequestPrices (ListShopContentMane.storeProductID, onPrices);
	}

	void onPrices(string[] prices){
		// Without prices, the shop keeps its current cost labels.
		if (prices == null) {
			return;
		}
		listShopC.mainC.mainParaMana.shopParameMane.setStoreCost (prices);
		listShopC.contentAllUpdate ();
	}

	public void buy(int storeIDNum){
		listShopC.kakinLoadBack (true);
		AppStore.Purchase (ListShopContentMane.storeProductID [storeIDNum], delegate(bool paid) {
			onPurchase (storeIDNum, paid);
		});
	}

	void onPurchase(int storeIDNum, bool paid){
		// The loading cover is removed before either outcome is shown.
		listShopC.kakinLoadBack (false);
		if (paid) {
			listShopC.kounyuuSeikou (storeIDNum);
		} else {
			listShopC.kounyuuSippai ();
		}
	}
}

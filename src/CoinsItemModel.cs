/*
 * Describes a coin pack: the coins it grants, whether a video ad or real money pays for it, and a
 * Purchase call that raises OnPurchase.
 */
using System;
using UnityEngine;
using AdvancedInspector;
using UnityEngine.Purchasing;
using Stores;

[Serializable]
public class CoinsItemModel : AbstractStoreItem  {
	
	public int coinsAmount;
	
	public bool videoAd;
	
	[Inspect("ShowPrice")]
	public float priceRealMoney;
	public string coinsSku;
	
	[field: NonSerialized]
	public event Action OnPurchase;
	
	/// <summary>
	/// The real-money price is hidden for video-ad packs.
	/// </summary>
	bool ShowPrice(){
		return (!videoAd);
	}
	
	public void Purchase(){
		if(OnPurchase != null){
			OnPurchase();
		}
	}

	public int percentOff;

	public override string ToString() {
		return string.Format("{0}: {1}, {2}", name, coinsAmount, priceRealMoney);
	}
}

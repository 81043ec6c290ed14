/*
 * Models a one-time power-up priced in coins or, when useRealMoney is set, in real money; the
 * inspector shows only the matching price. Setting Purchased raises OnPurchasedChange only on an
 * actual change, and only the purchased flag is saved.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using AdvancedInspector;

[Serializable]
public class PermanentPowerUpModel : AbstractStoreItem_Coins {

	public string id = "[Permanent]";
	
	
	public bool useRealMoney;
	
	[Inspect("UseRealMoney")]
	public float priceRealMoney;
	
	bool UseRealMoney(){
		return useRealMoney;
	}
	
	protected override bool ShowPriceInCoins(){
		return (!useRealMoney);
	}

	[HideInInspector]
	[SerializeField]
	bool purchased;

	public event Action<bool> OnPurchasedChange;

	[Inspect(1)]
	public bool Purchased{
		get {
			return purchased;
		}
		set {
			if(value != purchased){
				purchased = value;
				if(OnPurchasedChange != null){
					OnPurchasedChange(purchased);
				}
			}
		}
	}

	public override object GetSerializableGraph() {
		Dictionary<string, object> graph = new Dictionary<string, object>();
		graph["purchased"] = purchased;
		return graph;
	}
	
	public override void SetSerializableGraph(object graph) {
		Dictionary<string, object> dict = (Dictionary<string, object>) graph;
		// Restoring sets the field directly, so no OnPurchasedChange fires on load.
		purchased = (Boolean) dict["purchased"];
	}

 	public override string ToString() {
		return string.Format("{0}: {1}, {2}", name, priceInCoins, purchased);
	}
}

/*
 * Models a buyable skin with purchased and selected flags. Each flag's property raises its own
 * event only when the value actually changes, and both flags round-trip through the dictionary
 * graph.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using AdvancedInspector;

[Serializable]
public class StoreSkinModel : AbstractStoreItem_Coins {

	public WokRabbitSkin wokRabbitSkin;

	[HideInInspector]
	[SerializeField]
	bool purchased;

	[field: NonSerialized]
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

	[HideInInspector]
	[SerializeField]
	bool selected;

	public event Action<bool> OnSelectedChange;
	
	[Inspect(1)]
	public bool Selected{
		get {
			return selected;
		}
		set {
			if(value != selected){
				selected = value;
				if(OnSelectedChange != null){
					OnSelectedChange(selected);
				}
			}
		}
	}

	public override object GetSerializableGraph() {
		Dictionary<string, object> graph = new Dictionary<string, object>();
		graph["purchased"] = purchased;
		graph["selected"] = selected;
		return graph;
	}
	
	public override void SetSerializableGraph(object graph) {
		Dictionary<string, object> dict = (Dictionary<string, object>) graph;
		// Loading writes both fields directly without raising events; if either key is missing,
		// the dictionary lookup throws.
		purchased = (Boolean) dict["purchased"];
		selected = (Boolean) dict["selected"];
	}

 	/// <summary>
 	/// Prints the purchased flag but not the selected one.
 	/// </summary>
 	public override string ToString() {
		return string.Format("{0}: {1}, {2}", name, priceInCoins, purchased);
	}
}

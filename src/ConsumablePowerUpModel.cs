/*
 * Tracks how many of a coin-bought consumable power-up are owned. Changing AvailableQuantity
 * raises change and increase events, and only the count is saved.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using AdvancedInspector;

[Serializable]
public class ConsumablePowerUpModel : AbstractStoreItem_Coins {

	public string id = "[Consumable]";
	
	public int purchasableQuanity;

	[HideInInspector]
	[SerializeField]
	int availableQuantity;
	
	public event Action<int> OnAvailabilityChange;
	public event Action<int> OnAvailabilityIncrease;

	[Inspect]
	public int AvailableQuantity{
		get {
			return availableQuantity;
		}
		set {
			// From 3 to 5 raises OnAvailabilityChange(5), then OnAvailabilityIncrease(2); 5 to 3
			// raises only OnAvailabilityChange(3); the same value raises nothing.
			if(value != availableQuantity){
				int change = value-availableQuantity;
				availableQuantity = value;
				if(OnAvailabilityChange != null){
					OnAvailabilityChange(availableQuantity);
				}
				if(change > 0 && OnAvailabilityIncrease != null){
					OnAvailabilityIncrease(change);
				}
			}
		}
	}
	
	public override object GetSerializableGraph() {
		Dictionary<string, object> graph = new Dictionary<string, object>();
		graph["availableQuantity"] = availableQuantity;
		return graph;
	}
	
	public override void SetSerializableGraph(object graph) {
		Dictionary<string, object> dict = (Dictionary<string, object>) graph;
		// Writes the field directly, so loading raises no events; the graph must hold an int under
		// this key.
		availableQuantity = (Int32) dict["availableQuantity"];
	}

 	public override string ToString() {
		return string.Format("{0}: {1}", name, availableQuantity);
	}
}

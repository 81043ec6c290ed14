/*
 * Base for coin-priced store items: a coin price the inspector shows only when ShowPriceInCoins
 * allows, plus save-graph hooks.
 */
using System;
using UnityEngine;
using AdvancedInspector;
[Serializable]
public abstract class AbstractStoreItem_Coins : AbstractStoreItem, ISerializableGraph {

	[Inspect("ShowPriceInCoins")]
	public int priceInCoins;
	
	public abstract object GetSerializableGraph();
	public abstract void SetSerializableGraph(object graph);
	
	protected virtual bool ShowPriceInCoins() {
		return true;
	}
}

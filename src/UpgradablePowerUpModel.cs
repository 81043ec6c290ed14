/*
 * Models a power-up with a list of upgrade levels, each with a price, description and duration.
 * UpgradeLevel accepts only changed, in-range values, then reports the current upgrade through
 * OnUpgradeLevelChange. At the last level GetCurrentUpgrade yields a zero price and
 * finalDescription instead of that level's data. Only the level is saved.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using AdvancedInspector;

[Serializable]
public class UpgradablePowerUpModel : ISerializableGraph {

	public string id = "[Upgradable]";
	
	public string name;

	public delegate void UpgradeEvent(int level, int price, string description, bool isFinal);
	public event UpgradeEvent OnUpgradeLevelChange;

	[HideInInspector]
	[SerializeField]
	int upgradeLevel;

	[Collection(10)]
	[Expandable(true)]
	[SerializeField]
	public List<UpgradeData> upgradesData;
	
	public int GetUpgradesCount() {
		return upgradesData.Count;
	}

	[Inspect]
	public int UpgradeLevel{
		get {
			return upgradeLevel;
		}
		set {
			// With 4 entries, levels 0 to 3 are accepted; -1 or 4 are silently ignored, leaving
			// the level unchanged and raising no event.
			if(value != upgradeLevel && value >= 0 && value < upgradesData.Count){
				upgradeLevel = value;
				if(OnUpgradeLevelChange != null){
					int price;
					string description;
					bool isFinal;
					GetCurrentUpgrade(out price, out description, out isFinal);
					OnUpgradeLevelChange (upgradeLevel, price, description, isFinal);
				}
			}
		}
	}

	public bool IsFinal{
		get {
			return (UpgradeLevel == (upgradesData.Count-1));
		}
	}

	public int TotalCount(){
		return upgradesData.Count;
	}

	public string finalDescription;

	public void GetCurrentUpgrade(out int price, out string description, out bool isFinal){
		// With 4 entries, level 3 is final, so its stored price and description are never returned
		// here.
		if(!this.IsFinal){
			price = upgradesData[upgradeLevel].price;
			description = upgradesData[upgradeLevel].description;
			isFinal = false;
		}
		else{
			price = 0;
			description = finalDescription;
			isFinal = true;
		}
	}

	
	public object GetSerializableGraph() {
		Dictionary<string, object> graph = new Dictionary<string, object>();
		graph["upgradeLevel"] = upgradeLevel;
		return graph;
	}
	
	public void SetSerializableGraph(object graph) {
		Dictionary<string, object> dict = (Dictionary<string, object>) graph;
		// Set directly, so there is no range check and no event on load.
		upgradeLevel = (Int32) dict["upgradeLevel"];
	}

 	public override string ToString() {
		return string.Format("{0}: {1}", name, upgradeLevel);
	}

	/// <summary>
	/// Reads the current level's entry, including at the final level.
	/// </summary>
	public float GetDuration(){
		return upgradesData[upgradeLevel].duration;
	}

	[Serializable]
	public class UpgradeData {

		public int price = 100;
		public string description = "[Description]";
		public float duration = 5f;

		public override string ToString() {
			return string.Format("Price:{0}, Description:{1}, Duration:{2}", price, description, duration);
		}
	}
}

/*
 * One trophy: its texts, the race place that earns it, and an Earned flag whose setter raises
 * OnEarnedChange only on a real change.
 */
using UnityEngine;
using System;
using AdvancedInspector;

[Serializable]
public class TrophyModel{

	public string name;
	public string notEarnedDescription;
	public string earnedDescription;
	public int placeToReach;

	[HideInInspector]
	[SerializeField]
	bool earned;

	/// <summary>
	/// Handlers are excluded from serialization.
	/// </summary>
	[field: NonSerialized]
	public event Action<bool> OnEarnedChange;
	
	[Inspect]
	public bool Earned{
		get {
			return earned;
		}
		set {
			if(value != earned){
				earned = value;
				if(OnEarnedChange != null){
					OnEarnedChange(earned);
				}
			}
		}
	}

	public override string ToString() {
		return string.Format("[TrophyModel: {0}, #{1}]", name, placeToReach);
	}
}

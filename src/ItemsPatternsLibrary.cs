/*
 * Scene-wide registry of item patterns, reached through the singleton. It looks patterns up by id
 * or by exact type and lists their ids for validating references elsewhere. Being selected or told
 * that data changed makes every pattern mark its items' pools-group checks stale.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using System.Linq;

[RequireComponent(typeof(SelectionHelper))]
[AdvancedInspector]
public class ItemsPatternsLibrary : MonoSingleton<ItemsPatternsLibrary>, IDataChanged, ISelectable
{

	[SerializeField]
	bool choosePatternsColor;
	[Inspect("GetChoosePatternsColor")]
	[SerializeField]
	Color patternsColor;

	[Background("GetPatternsColor"), Expandable, CreateDerived]
	public List<ItemsPattern> patterns;



	bool GetChoosePatternsColor()
	{
		return choosePatternsColor;
	}

	Color GetPatternsColor()
	{
		return patternsColor;
	}

	public ItemsPattern GetPattern(string id)
	{
		// Returns null when nothing matches. With duplicate ids, the first in list order wins.
		return patterns.FirstOrDefault(p => p.id == id);
	}

	public T GetPattern<T>() where T : ItemsPattern
	{
		// Matches the exact runtime type only, so a subclass of T is not found.
		return patterns.FirstOrDefault(p => p.GetType() == typeof(T)) as T;
	}

	public T GetPattern<T>(string id) where T : ItemsPattern
	{
		// Calls id.Equals, so every pattern checked before the match needs a non-null id. A match
		// that is not a T yields null.
		return patterns.FirstOrDefault(p => p.id.Equals(id)) as T;
	}

	public List<string> GetPatternsIDs()
	{
		var ids = new List<string>();
		foreach(var pattern in patterns)
		{
			// Null or duplicate ids are copied as they are.
			ids.Add(pattern.id);
		}
		return ids;
	}

	#region IDataChanged
	public event GenericEventHandler OnDataChanged;

	public void DataChanged()
	{
		ValidateData();
	}

	void ValidateData()
	{
		if(patterns != null) foreach(var pattern in patterns) pattern.ValidateData();
	}
	#endregion

	#region ISelectable
	public void OnSelect()
	{
		ValidateData();
	}

	public void OnDeselect()
	{
	}
	#endregion
}

/*
 * Holds one item placement: a pools group ID and a path position, whose tangent and normal values
 * are exposed as Distance and Height. Whether the ID is one the items source knows is cached until
 * ValidateData marks it stale. The resolved PoolsGroup is fetched on first use and then kept.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;


[System.Serializable]
public class ItemInfo 
{
	[AdvancedInspector.Expandable]
	[HideInInspector]
	public PathVector position;

	[AdvancedInspector.Help("GetPoolsGroupIDHelp")]
	[AdvancedInspector.Restrict("GetValidPoolsGroupIDs")]
	[SerializeField]
	public string poolsGroupID;

	[AdvancedInspector.Inspect]
	public float Distance
	{
		get { return position.tangentValue; }
		set { position.tangentValue = value; }
	}

	[AdvancedInspector.Inspect]
	public float Height
	{
		get { return position.normalValue; }
		set { position.normalValue = value; }
	}

	List<string> GetValidPoolsGroupIDs()
	{
		// With no items source, every ID counts as invalid, so the help shows an error.
		if(ItemsSource.Get() != null)
			return ItemsSource.Get().GetPoolsGroupsIDs();
			
		return new List<string>();
	}

	HelpItem GetPoolsGroupIDHelp()
	{
		if(!PoolsGroupIDIsValid) return new HelpItem(HelpType.Error, "Please select a valid pools group id");
		return null;
	}

	bool poolsGroupIDIsValid;

	/// <summary>
	/// Starts true so that the first read of PoolsGroupIDIsValid computes the check.
	/// </summary>
	bool poolsGroupIDIsValid_dirty = true;

	public void ValidateData()
	{
		poolsGroupIDIsValid_dirty = true;
	}

	bool PoolsGroupIDIsValid
	{
		get
		{
			if(poolsGroupIDIsValid_dirty)
			{
				poolsGroupIDIsValid = GetValidPoolsGroupIDs().Contains(poolsGroupID);
				poolsGroupIDIsValid_dirty = false;
			}
			return poolsGroupIDIsValid;
		}
	}

	PoolsGroup poolsGroup;
	public PoolsGroup PoolsGroup
	{
		get
		{
			// Resolved on first access and reused afterwards. ItemsSource.Get() must return a
			// source at that moment.
			if(poolsGroup == null)
			{
				poolsGroup = ItemsSource.Get().GetPoolsGroup(poolsGroupID);
			}
			return poolsGroup;
		}
	}

	public override string ToString()
	{
		return string.Format("[{0}; {1}]", PoolsGroupIDIsValid ? poolsGroupID : "Please, select a valid pools group id", position);
	}
}

/*
 * Maps ItemType values to string tags and back. Each definition derives its tag from its type's
 * name. ItemsModel uses GetItemType to classify spawned objects by their GameObject tag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;


[AdvancedInspector]
public class ItemsDefinitions : MonoBehaviour
{
    [Expandable]
    public List<ItemDefinition> itemsDefinitions;

    /// <summary>
    /// Shown as an inspector button; it re-derives every tag from its type name, which refreshes
    /// any stored tag that no longer matches.
    /// </summary>
    [Inspect]
    [Spacing(5)]
    public void UpdateItemsDefinitionsTags()
    {
        foreach (ItemDefinition itemDefinition in itemsDefinitions)
        {
            itemDefinition.UpdateName();
        }
    }

    public ItemType GetItemType(string tag)
    {
        // The first match wins; an unknown tag yields ItemType.None, which the ItemsModel switches
        // have no case for.
        ItemDefinition itemDefinition = itemsDefinitions.FirstOrDefault(d => d.Tag == tag);
        if (itemDefinition != null)
            return itemDefinition.Type;
        return ItemType.None;
    }

    public string GetItemTag(ItemType type)
    {
        ItemDefinition itemDefinition = itemsDefinitions.FirstOrDefault(d => d.Type == type);
        if (itemDefinition != null)
            return itemDefinition.Tag;
        // A type without a definition gives an empty string rather than null.
        return string.Empty;
    }
}


[System.Serializable]
public class ItemDefinition
{
    [Inspect]
    public ItemType Type
    {
        get { return type; }
        // Keeps the serialized tag equal to the enum name, so only GameObjects tagged exactly like
        // an enum member are recognised.
        set
        {
            type = value;
            tag = value.ToString();
        }
    }

    [Inspect]
    public string Tag
    {
        get { return tag; }
    }

    [HideInInspector]
    [SerializeField]
    ItemType type;

    [HideInInspector]
    [SerializeField]
    string tag;

    public ItemDefinition()
    {
        UpdateName();
    }

    public void UpdateName()
    {
        tag = type.ToString();
    }

    public override string ToString()
    {
        return string.Format("{0}", type.ToString());
    }
}

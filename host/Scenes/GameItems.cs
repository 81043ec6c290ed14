using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

// The items of the Game scene: the item prefabs (inactive, under "Prefabs"), their pools in ItemsSource, the
// patterns library and the sequencer's segments, and ItemsModel with a definition per item type.
public static partial class GameScene
{
    static ItemsModel BuildItems(GameController game, TerrainModule[] modules)
    {
        GameObject prefabs = Obj("Prefabs", null, false);
        Func<string, GameObject> item = tag => Item(prefabs, tag, modules);

        GameObject sourceObject = Obj("ItemsSource");
        ItemsSource source = Add<ItemsSource>(sourceObject);
        source.poolsGroups = List(
            Group(sourceObject, "Coin", 40, item("Coin")),
            Group(sourceObject, "FitRabbit", 4, Enemy<FitRabbit>(item("FitRabbit"))),
            Group(sourceObject, "Turtle", 4, Enemy<Turtle>(item("Turtle"))),
            Group(sourceObject, "Spider", 4, Enemy<Spider>(item("Spider"))),
            Group(sourceObject, "HangingSpider", 4, Enemy<HangingSpider>(item("HangingSpider"))),
            Group(sourceObject, "PrairieDog", 4, PrairieDog(item("PrairieDog"))),
            Group(sourceObject, "SurpriseBox", 3, item("SurpriseBox")),
            Group(sourceObject, "PowerUpBox", 2, item("PUSlow"), item("PUFast"), item("PUFreeze"), item("PUInvincible"), item("PURocket")));
        // In the cave the spiders hang from the ceiling.
        source.GetPoolsGroup("Spider").undergroundAlternativeID = "HangingSpider";

        GameObject libraryObject = Obj("ItemsPatternsLibrary");
        ItemsPatternsLibrary library = Add<ItemsPatternsLibrary>(libraryObject);
        library.patterns = List<ItemsPattern>(
            Overall(libraryObject, "CoinsLine", "Coin", Points(0, 1, 5, 1, 10, 1, 15, 1, 20, 1, 25, 1)),
            Overall(libraryObject, "CoinsArc", "Coin", Points(0, 2, 4, 5, 8, 7, 12, 8, 16, 7, 20, 5, 24, 2)),
            Handcrafted(libraryObject, "CoinsHandcrafted", prefabs, Points(0, 0, 3, 3, 6, 6, 9, 3, 12, 0, 6, 0)),
            Pattern(libraryObject, "FitRabbits", "FitRabbit", 0, 0, "Coin", 6, 6, "Coin", 10, 6, "FitRabbit", 40, 0),
            Pattern(libraryObject, "Turtles", "Turtle", 0, 0, "Coin", 0, 8, "Turtle", 25, 0),
            Pattern(libraryObject, "Spiders", "Spider", 0, 0, "Coin", 15, 2, "Spider", 30, 0),
            Pattern(libraryObject, "PrairieDogs", "PrairieDog", 0, 0, "Coin", 0, 6, "PrairieDog", 25, 0),
            Pattern(libraryObject, "Boxes", "Coin", 0, 1, "SurpriseBox", 10, 6, "PowerUpBox", 40, 6));

        GameObject modelObject = Obj("ItemsModel");
        ItemsModel model = Add<ItemsModel>(modelObject);
        model.itemsDefinitions = Add<ItemsDefinitions>(modelObject);
        model.itemsDefinitions.itemsDefinitions = new List<ItemDefinition>();
        foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
        {
            if (type != ItemType.None)
            {
                model.itemsDefinitions.itemsDefinitions.Add(new ItemDefinition { Type = type });
            }
        }
        model.wokRabbitTerrainTraveller = game.wokRabbit.wokJumper.terrainSequenceTraveler;

        ItemsSequencer sequencer = Add<ItemsSequencer>(Obj("ItemsSequencer", modelObject));
        sequencer.traveler = model.wokRabbitTerrainTraveller;
        sequencer.segments = List(
            Segment("Warmup", 1, List(Entry(2, "CoinsLine", 1f, "CoinsArc", 1f)), "Meadow", 1f),
            Segment("Meadow", 2, List(Entry(1, "CoinsArc", 2f, "CoinsHandcrafted", 1f), Entry(1, "FitRabbits", 1f, "Turtles", 1f)),
                "Meadow", 1f, "Critters", 2f),
            Segment("Critters", 1, List(Entry(1, "Spiders", 1f, "PrairieDogs", 1f), Entry(1, "CoinsLine", 1f, "Boxes", 1f)),
                "Meadow", 1f, "Critters", 1f));
        model.itemsSequencers = new[] { sequencer };
        return model;
    }

    // An item prefab: tagged with its item type, placed on the terrain by its traveler, met through a trigger collider
    // (a prairie dog's on its head, which pops out of the burrow).
    static GameObject Item(GameObject parent, string tag, TerrainModule[] modules)
    {
        GameObject obj = Obj(tag, parent, false);
        obj.tag = tag;
        Add<PathTransform>(obj);
        Add<TerrainSequenceTraveler>(obj).modules = modules;
        GameObject body = obj;
        if (tag == "PrairieDog")
        {
            body = Obj("Head", obj);
            body.tag = tag;
        }
        CircleCollider2D collider = Add<CircleCollider2D>(body);
        collider.isTrigger = true;
        collider.radius = tag == "Coin" ? 0.5f : 1f;
        return obj;
    }

    static GameObject Enemy<T>(GameObject obj) where T : AbstractEnemy
    {
        Add<T>(obj);
        return obj;
    }

    static GameObject PrairieDog(GameObject obj)
    {
        Add<PrairieDog>(obj).head = obj.transform.GetChild(0);
        return obj;
    }

    static PoolsGroup Group(GameObject parent, string id, int clones, params GameObject[] prefabs)
    {
        PoolsGroup group = new PoolsGroup { id = id, pools = new List<PoolMono>() };
        foreach (GameObject prefab in prefabs)
        {
            PoolMono pool = Add<PoolMono>(Obj(prefab.name + "Pool", parent));
            pool.prefabs = new[] { prefab };
            pool.totalClones = clones;
            group.pools.Add(pool);
        }
        return group;
    }

    // (distance, height) pairs.
    static List<ItemInfo> Points(params float[] values)
    {
        List<ItemInfo> items = new List<ItemInfo>();
        for (int i = 0; i < values.Length; i += 2)
        {
            items.Add(new ItemInfo { Distance = values[i], Height = values[i + 1] });
        }
        return items;
    }

    static OverallPoolPattern Overall(GameObject library, string id, string group, List<ItemInfo> items)
    {
        OverallPoolPattern pattern = Add<OverallPoolPattern>(library);
        pattern.id = id;
        pattern.poolsGroupID = group;
        pattern.itemsInfo = items;
        return pattern;
    }

    // The authored layout: an object whose children's local positions are the items' distance and height.
    static HandcraftedPattern Handcrafted(GameObject library, string id, GameObject parent, List<ItemInfo> items)
    {
        GameObject layout = Obj(id, parent);
        foreach (ItemInfo info in items)
        {
            Obj("Coin", layout).transform.localPosition = new Vector3(info.Distance, info.Height, 0f);
        }
        HandcraftedPattern pattern = Add<HandcraftedPattern>(library);
        pattern.id = id;
        pattern.poolsGroupID = "Coin";
        pattern.handcraftedPattern = layout;
        pattern.offset = new Vector2(0f, 1f);
        return pattern;
    }

    // (group, distance, height) triples.
    static ItemsPattern Pattern(GameObject library, string id, params object[] items)
    {
        ItemsPattern pattern = Add<ItemsPattern>(library);
        pattern.id = id;
        pattern.itemsInfo = new List<ItemInfo>();
        for (int i = 0; i < items.Length; i += 3)
        {
            pattern.itemsInfo.Add(new ItemInfo { poolsGroupID = (string)items[i], Distance = Convert.ToSingle(items[i + 1]), Height = Convert.ToSingle(items[i + 2]) });
        }
        return pattern;
    }

    // (id, weight) pairs.
    static List<WeightedID> Weighted(params object[] ids)
    {
        List<WeightedID> list = new List<WeightedID>();
        for (int i = 0; i < ids.Length; i += 2)
        {
            WeightedID weighted = new WeightedID { id = (string)ids[i] };
            Set(weighted, "weight", ids[i + 1]);
            list.Add(weighted);
        }
        return list;
    }

    static ItemsPatternEntry Entry(int times, params object[] patternIDs)
    {
        return new ItemsPatternEntry { times = times, weightedPatternIDs = Weighted(patternIDs) };
    }

    static ItemsSegment Segment(string id, int loops, List<ItemsPatternEntry> entries, params object[] nextSegmentIDs)
    {
        return new ItemsSegment { id = id, loops = loops, patternEntries = entries, nextSegmentIDs = Weighted(nextSegmentIDs) };
    }
}

/*
 * Drives the game in-process through GameRun and SceneKit, in two ways. Some tests launch the full
 * app and reach the Game scene with Play, then press, wait and place pool items next to the
 * rabbit. Others restart only the engine with Launch(null), build terrain objects inside
 * Engine.Building and then run frames themselves. Assertions read the game's models directly
 * (AppVars, GameVars, ItemsModel events, ItemsSequencer) and the captured log. Every test begins
 * by resetting the same statics and engine, which is why GameRun's assembly attribute turns off
 * parallel test runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;
using static SceneKit;

// A run of the Game scene: the Hermite path, the chained terrain modules, patterns and pools, and the rabbit's
// collisions reaching ItemsModel.
public class GameTests
{
    /// <summary>
    /// Builds a terrain object at position whose Ferr2D path takes its vertices from xy read as x,
    /// y pairs, so (0, 0, 10, 0) gives vertices (0,0) and (10,0); an odd count throws on the last
    /// xy[i + 1]. Smoothing is on and fill is None unless a test changes the fill afterwards, as
    /// the ring does.
    /// </summary>
    static TerrainPath Terrain(Vector3 position, params float[] xy)
    {
        GameObject obj = Obj("Terrain");
        obj.transform.position = position;
        Ferr2D_Path path = Add<Ferr2D_Path>(obj);
        for (int i = 0; i < xy.Length; i += 2)
        {
            path.pathVerts.Add(new Vector2(xy[i], xy[i + 1]));
        }
        Ferr2DT_PathTerrain terrain = Add<Ferr2DT_PathTerrain>(obj);
        terrain.smoothPath = true;
        terrain.fill = Ferr2DT_FillMode.None;
        return Add<TerrainPath>(obj);
    }

    /// <summary>
    /// Makes an OverallPoolPattern for the pool group, copying items into a new list so the
    /// caller's array is not shared with the pattern.
    /// </summary>
    static OverallPoolPattern Pattern(string group, params ItemInfo[] items)
    {
        OverallPoolPattern pattern = new GameObject("Pattern").AddComponent<OverallPoolPattern>();
        pattern.poolsGroupID = group;
        pattern.itemsInfo = new List<ItemInfo>(items);
        return pattern;
    }

    [Fact]
    public void ARunRidesJumpsAndBanksItsCoins()
    {
        GameController game = Play();
        Assert.Contains("Ready: Start", GameRun.Log);
        Assert.Equal(GameStateID.Playing, game.gameSession.CurrentState);
        AppVars appVars = AppModel.Get().appVars;
        // The bank already holds the coins collected since Play, so subtracting them gives the
        // bank before the run; the last assertions then check that the bank rose by exactly this
        // run's collected coins.
        int bankBeforeRun = appVars.BankCoins - game.gameVars.CoinsCollected();
        PathKinematics rabbit = game.wokRabbit.wokJumper.pathKinematics;
        float distance = game.gameVars.Distance, speed = rabbit.pathVelocity.tangentValue;

        // Holding press for 0.3 s must lift the rabbit more than 3 units above the path, and 1.5 s
        // after release it has to be back on the ground.
        GameRun.Do("press", "wait 0.3");
        Assert.True(rabbit.PathTransform.PathPosition.normalValue > 3f);
        GameRun.Do("release", "wait 1.5");
        Assert.True(rabbit.IsGrounded);

        // The jet faded out twice and played again before the second fade ends keeps playing.
        SFXManager sfx = GameRun.Get<SFXManager>("GameSFX");
        sfx.FadeOutSFX("VerticalJet");
        GameRun.Do("wait 0.1");
        sfx.FadeOutSFX("VerticalJet");
        GameRun.Do("wait 0.15");
        // PlaySFX comes 0.25 s after the first fade and 0.15 s after the second, so the replay
        // lands while the second fade is under way; the source is checked 0.2 s later.
        sfx.PlaySFX("VerticalJet");
        GameRun.Do("wait 0.2");
        Assert.True(GameRun.Find("GameSFX/VerticalJet").GetComponent<AudioSource>().isPlaying);

        // Invincible, the ride is not ended by a side hit.
        game.powerUpsModel.GetState(PowerUpID.Invincibility).SetDuration(60f);
        game.powerUpsModel.SetInvincibility();
        GameRun.Do("wait 30");
        // A gain of more than 500 over 30 s means an average above about 16.7 units per second;
        // the speed must also have grown while staying under the rabbit's maxSpeed, and the path
        // must no longer be the one named Meadow.
        Assert.True(game.gameVars.Distance > distance + 500f);
        Assert.True(rabbit.pathVelocity.tangentValue > speed && rabbit.pathVelocity.tangentValue < game.wokRabbit.maxSpeed);
        Assert.NotEqual("Meadow", rabbit.PathTransform.Path.name);
        Assert.True(game.gameVars.CoinsPickedUpThisRun > 0);
        Assert.Equal(bankBeforeRun + game.gameVars.CoinsCollected(), appVars.BankCoins);
        // The debug text must show one of the sequencer's segment IDs, and no exception text may
        // appear anywhere in the run's captured log.
        Assert.Contains(GameRun.Get<Text>("SegmentDebugText").text, ItemsSequencer.Get().GetSegmentsIDs());
        Assert.DoesNotContain("Exception", GameRun.Log);
    }

    [Fact]
    public void HermitePathMapsDistancesToPositionsAndBack()
    {
        // With no scene only the engine and the statics restart, so the terrains built below are
        // the only objects; Engine.Frame runs one frame after they are built and before any
        // TotalDistance is read.
        GameRun.Launch(null);
        TerrainPath straight = null, hilly = null, shortEnds = null, ring = null;
        Engine.Building(() =>
        {
            straight = Terrain(Vector3.zero, 0, 0, 10, 0, 20, 0, 30, 0);
            hilly = Terrain(new Vector3(100f, 50f, 0f), 0, 0, 10, 4, 20, 0, 30, -4, 40, 0);
            // Chords of 4, 10, 0.5 and 3.5 sum to 18, hence the 17.9 to 19 range below; the 0.5
            // chord is the one under a unit.
            shortEnds = Terrain(new Vector3(0f, -50f, 0f), 0, 0, 4, 0, 14, 0, 14.5f, 0, 18, 0);
            // A 10 by 10 square: once closed, its four sides make 40, which the 38 to 44 range
            // below allows for.
            ring = Terrain(new Vector3(200f, 0f, 0f), 0, 0, 10, 0, 10, 10, 0, 10);
            ring.GetComponent<Ferr2DT_PathTerrain>().fill = Ferr2DT_FillMode.Closed;
        });
        Engine.Frame();
        Assert.Equal(30f, straight.TotalDistance, 3);
        // Each hilly chord rises or falls 4 over 10, so it is sqrt(116), about 10.77; four of them
        // make about 43.08, and a curve through those vertices is no shorter, hence the 43.1 lower
        // bound.
        Assert.InRange(hilly.TotalDistance, 43.1f, 48f);

        Vector2 tangent, normal, pathTangent, pathNormal;
        // Points on, above and below the path must round-trip: GetPosition gives a world point,
        // GetPathPosition maps it back, and both values must match to one decimal place.
        foreach (PathVector position in new[] { new PathVector(5f, 0f), new PathVector(17f, 2f), new PathVector(33f, -1f) })
        {
            PathVector back = hilly.GetPathPosition(hilly.GetPosition(position, out pathTangent, out pathNormal), out tangent, out normal);
            Assert.Equal(position.tangentValue, back.tangentValue, 1);
            Assert.Equal(position.normalValue, back.normalValue, 1);
            // On either side, the normal points left and the tangent forward, as GetPosition gives them.
            if (position.normalValue != 0f)
            {
                Assert.True((normal - pathNormal).magnitude < 0.1f && (tangent - pathTangent).magnitude < 0.1f);
            }
        }

        // Short end segments still reach before the start and past the end; a chord under a unit still has its length.
        Assert.Equal(-2f, shortEnds.GetPathPosition(new Vector3(-2f, -50f, 0f), out tangent, out normal).tangentValue, 1);
        // The world point at x 20 lies 2 past the last vertex at x 18, so its distance is
        // TotalDistance + 2, just as x -2 gives -2 before the start.
        Assert.Equal(shortEnds.TotalDistance + 2f, shortEnds.GetPathPosition(new Vector3(20f, -50f, 0f), out tangent, out normal).tangentValue, 1);
        Assert.InRange(shortEnds.TotalDistance, 17.9f, 19f);

        // A closed fill wraps the path from the last vertex back to the first.
        Assert.InRange(ring.TotalDistance, 38f, 44f);
        // Just short of the closed path's end, the position is back at the first vertex, (0,0)
        // offset by the terrain's x of 200.
        Assert.True(((Vector2)ring.GetPosition(new PathVector(ring.TotalDistance - 0.01f, 0f)) - new Vector2(200f, 0f)).magnitude < 0.1f);

        // Parallel lines, vertical ones too, have no interception.
        Assert.Null(new LinearAB(new Vector2(0f, 0f), new Vector2(1f, 1f)).Interception(new LinearAB(new Vector2(0f, 1f), new Vector2(1f, 2f))));
        // Lines x = 0 and x = 2 are both vertical, a case with no finite slope, and must also give
        // null.
        Assert.Null(new LinearAB(new Vector2(0f, 0f), new Vector2(0f, 1f)).Interception(new LinearAB(new Vector2(2f, 0f), new Vector2(2f, 1f))));
    }

    [Fact]
    public void TravelerMovesOnToTheNextModuleAndTheFirstGoesToTheEnd()
    {
        GameRun.Launch(null);
        TerrainModule[] modules = new TerrainModule[3];
        TerrainSequenceTraveler traveler = null;
        Engine.Building(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                // Three 30-long terrains are built far apart at x 0, 500 and 1000; the assertions
                // below show the traveler lays them end to end by distance.
                modules[i] = Add<TerrainModule>(Terrain(new Vector3(i * 500f, 0f, 0f), 0, 0, 10, 0, 20, 0, 30, 0).gameObject);
            }
            GameObject mover = Obj("Mover");
            Set(Add<PathTransform>(mover), "path", modules[0].Path);
            PathKinematics kinematics = Add<PathKinematics>(mover);
            kinematics.normalSmoothing = 0f;
            kinematics.pathVelocity = new PathVector(30f, 0f);
            traveler = Add<TerrainSequenceTraveler>(mover);
            traveler.modules = modules;
        });

        // At 30 units per second, 1.5 s gives about 45, past the first module's 30, so the mover
        // is about 15 into module 1 (range 42 to 46).
        Engine.Run(1.5f);
        Assert.Same(modules[1].Path, traveler.GetComponent<PathTransform>().Path);
        Assert.InRange(traveler.GetPositionInSequence().tangentValue, 42f, 46f);
        // Module 1's start sits at module 0's end in x, not at its built x of 500.
        Assert.Equal(modules[1].Path.GetPosition(PathVector.zero).x, modules[0].Path.GetPosition(new PathVector(30f, 0f)).x, 2);

        // After 2.5 s, about 75, the mover is in module 2 (60 to 90); module 0, now behind, starts
        // at 90 = 3 × 30, and its start x joins module 2's end.
        Engine.Run(1f);
        Assert.Same(modules[2].Path, traveler.GetComponent<PathTransform>().Path);
        Assert.Equal(90f, modules[0].StartDistance, 2);
        Assert.Equal(modules[0].Path.GetPosition(PathVector.zero).x, modules[2].Path.GetPosition(new PathVector(30f, 0f)).x, 2);
    }

    [Fact]
    public void PatternsSpawnAtTheirDistancesAndItemsLeftBehindGoBackToTheirPools()
    {
        GameController game = Play();
        OverallPoolPattern pattern = Pattern("Coin", new ItemInfo { Distance = 0f, Height = 1f }, new ItemInfo { Distance = 5f, Height = 3f }, new ItemInfo { Distance = 10f });
        pattern.SetReady(2000f);
        // Items at 0, 5 and 10 from 2000 lie at 2000, 2005 and 2010; reading up to 2007 spawns
        // only the first two, the second at 2005 with height 3.
        List<SpawnedItemReference> spawned = pattern.ReadAtDistance(2007f, true);
        Assert.Equal(2, spawned.Count);
        Assert.Equal(2005f, spawned[1].Traveler.GetPositionInSequence().tangentValue, 2);
        Assert.Equal(3f, spawned[1].Traveler.GetPositionInSequence().normalValue, 2);

        // A spider placed in the cave comes as its underground alternative, a hanging spider.
        TerrainModule cave = GameRun.Get<TerrainModule>("Terrain/Cave");
        pattern = Pattern("Spider", new ItemInfo());
        // Made ready 5 into the cave module and read at 6, the one item at offset 0 spawns inside
        // the cave.
        pattern.SetReady(cave.StartDistance + 5f);
        Assert.NotNull(pattern.ReadAtDistance(cave.StartDistance + 6f, true)[0].Traveler.GetComponent<HangingSpider>());

        List<string> dumps = new List<string>();
        // Each item is checked as it is dumped: it must be at least dumpBehindDistance behind the
        // rabbit and already inactive, and ten seconds of riding must dump some.
        ItemsSequencer.Get().OnItemDump += item =>
        {
            float behind = game.wokRabbit.wokJumper.terrainSequenceTraveler.GetPositionInSequence().tangentValue - item.GetPositionInSequence().tangentValue;
            Assert.True(behind >= ItemsSequencer.Get().dumpBehindDistance);
            Assert.False(item.gameObject.activeSelf);
            dumps.Add(item.tag);
        };
        GameRun.Do("wait 10");
        Assert.NotEmpty(dumps);
    }

    [Fact]
    public void CoinsTheRabbitMeetsGoToTheBankDoubledWithTheDoubler()
    {
        GameController game = Play();
        // Sets scaled deltaTime to 0 (the Time stub's setter does so at once), so the offsets
        // given to Place below are not changed by scaled-time motion during the short waits.
        Time.timeScale = 0f;
        AppVars appVars = AppModel.Get().appVars;
        int bank = appVars.BankCoins, picked = game.gameVars.CoinsPickedUpThisRun;

        // The coin goes half a unit ahead of and above the rabbit; after the 0.05 s wait it must
        // be inactive and the bank one higher.
        TerrainSequenceTraveler coin = Place("Coin", game, 0.5f, 0.5f);
        GameRun.Do("wait 0.05");
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal(bank + 1, appVars.BankCoins);

        game.gameVars.coinsDoublerEnabled = true;
        Place("Coin", game, 0.5f, 0.5f);
        GameRun.Do("wait 0.05");
        // With the doubler the second coin adds 2, taking the bank from b to b+1 to b+3, while
        // CoinsPickedUpThisRun counts coins and so rises by 2, not 3.
        Assert.Equal(bank + 3, appVars.BankCoins);
        Assert.Equal(picked + 2, game.gameVars.CoinsPickedUpThisRun);
    }

    [Fact]
    public void EnemiesMetFromAboveAreCrushedAndFromTheSideHit()
    {
        GameController game = Play();
        Time.timeScale = 0f;
        List<string> events = new List<string>();
        game.itemsModel.OnCrushFitRabbit += enemy => events.Add("crush");
        game.itemsModel.OnClaimCoins += (enemy, coins) => events.Add("coins");
        game.itemsModel.OnHitTurtle += enemy => events.Add("hit");

        // A FitRabbit 2 below the rabbit is met from above: ItemsModel raises crush and then coins
        // in that order, the enemy's collider turns off, and the rabbit's normal velocity is set
        // to jumpVelocity.
        FitRabbit below = Place("FitRabbit", game, 0f, -2f).GetComponent<FitRabbit>();
        GameRun.Do("wait 0.05");
        Assert.Equal(new[] { "crush", "coins" }, events);
        Assert.False(below.GetComponent<Collider2D>().enabled);
        Assert.Equal(game.wokRabbit.wokJumper.jumpVelocity, game.wokRabbit.wokJumper.pathKinematics.pathVelocity.normalValue);

        // A turtle 2 ahead at the rabbit's height is met from the side and adds only hit.
        Place("Turtle", game, 2f, 0f);
        GameRun.Do("wait 0.05");
        Assert.Equal(new[] { "crush", "coins", "hit" }, events);
    }
}

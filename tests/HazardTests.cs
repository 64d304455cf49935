/*
 * Checks how each hazard segment ends a round and what it shows. Every test starts a round through
 * the base class before calling Track, because Track takes segments from the pool and hides the
 * level objects that only exist after launch. Each test then steps the engine, frame by frame or
 * in timed waits, and reads the follower lists, pooled effect counts, transforms and menu state.
 * UntilAllDead is the shared loop that decides whether the chain died within a time limit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : Play
{
    /// <summary>Runs until the chain is empty; false if that takes longer than the time given.</summary>
    static bool UntilAllDead(float seconds)
    {
        // The loop steps at 1/60 s, so 3 seconds allows about 180 frames. The check runs after
        // each frame, so an already empty chain still costs one frame before it returns true.
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            Engine.Frame();
            // Both lists must be empty, because followers can sit in the second list as well as
            // the first.
            if (GameManager.instance._Followers.Count == 0 && GameManager.instance._Followers2.Count == 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The segment "11" case overrides the default start of -5 and lays the track from -19.5
    /// instead.
    /// </summary>
    [Theory]
    [InlineData("8", "LaserDie")]
    [InlineData("9", "LaserDie")]
    [InlineData("11", "LaserDie", -19.5f)]
    [InlineData("12", "CharacterDie")]
    [InlineData("14", "CharacterDie")]
    [InlineData("15", "CharacterDie")]
    [InlineData("17", "WaterDie")]
    [InlineData("7", "WaterDie")]
    [InlineData("4", null)]
    [InlineData("16", null)]
    public void EachHazardKillsAGroundedFollowerWithItsEffect(string segment, string effect, float at = -5)
    {
        Round(1);
        // The follower is kept here because it leaves the follower list when it dies, and the
        // later scale and active checks need it.
        MoveTowardsObject follower = Followers[0];
        Track(at, segment, "1");
        Assert.True(UntilAllDead(3));
        // The short wait gives the effect time to be taken from the pool before it is counted. A
        // null effect skips that check.
        Wait(0.2f);
        if (effect != null)
            Assert.Equal(1, InUse(effect));
        Wait(0.8f);
        // The scale check is taken 1 s after death, while the object still exists. The 3 s wait
        // that follows lets it be switched off and the game reach GameOver.
        Assert.True(follower.transform.localScale.x < 0.9f, "shrinks or falls away");
        Wait(3);
        Assert.False(follower.gameObject.activeSelf);
        Assert.Equal(GameState.GameOver, MenuManager.instance._CurrentState);
    }

    [Fact]
    public void APendingJumpSparesAFollowerOverAGapButNotAnObstacle()
    {
        Round(1);
        // The jump is queued before the track is laid, so it is already pending when the follower
        // reaches the first segment.
        Followers[0].Jump(2.5f);
        Track(-5, "4", "3");
        // For the first 2.5 s the follower must survive. Within the next 2 s it must die on the
        // following segment.
        Assert.False(UntilAllDead(2.5f));
        Assert.True(UntilAllDead(2));
    }

    [Fact]
    public void FireSetsAFollowerBurningUntilItExplodesRed()
    {
        Round(1);
        MoveTowardsObject follower = Followers[0];
        Track(-5, "13", "1");
        Wait(1.2f);
        Assert.True(follower._Burning);
        Assert.True(Child(follower, "Burny").activeSelf);
        Assert.True(UntilAllDead(2.5f));
        // Single also asserts that exactly one CharacterDie particle system exists in the scene.
        ParticleSystem explosion = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "CharacterDie");
        Assert.Equal(Color.red.r, explosion.startColor.r);
        Assert.Equal(0, explosion.startColor.g);
    }

    [Fact]
    public void SpikesFireWhenTheFirstFollowerStepsOnTheirTrigger()
    {
        Round(1);
        Track(-5, "14", "1");
        Transform row = Object.FindObjectsOfType<SpikeTrap>().Single().transform.GetChild(0);
        // The third argument is the decimal precision, so -0.07 and 1.29 are compared to two
        // places.
        Assert.Equal(-0.07f, row.localPosition.z, 2);
        Wait(0.9f);
        Assert.Equal(1.29f, row.localPosition.z, 2);
    }

    [Fact]
    public void ObstaclesShowOneOfTheirSet()
    {
        Round(1);
        Track(20, "15");
        GameObject set = Object.FindObjectsOfType<ObstacleManager>().Single().transform.parent.gameObject;
        // Assert.Single with a predicate passes only if exactly one child of the set is both
        // tagged InstantDeath and active.
        Assert.Single(Enumerable.Range(0, set.transform.childCount).Select(set.transform.GetChild), c => c.CompareTag("InstantDeath") && c.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(4, 2)]
    [InlineData(10, 3)]
    public void TargetLaserKillsAThirdOfTheFollowersOneAtATime(int followers, int killed)
    {
        // With the MaxClones charge and an RDS of 3 set, StartRound goes through the booster
        // popup, and a one-follower round begins with 10 followers.
        if (followers == 10)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MaxClones", 1);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("RDS", 3);
        }
        Round(followers == 10 ? 1 : followers);
        Assert.Equal(followers, Followers.Length);
        Track(-10, "6", "1", "1");
        TargetLaser laser = Object.FindObjectsOfType<TargetLaser>().Single();
        GameObject beam = Child(laser, "Beam");
        bool beamSeen = false, soundHeard = false;
        List<int> counts = new List<int>();
        // The follower count is recorded after every one of the 150 frames, so the kills can be
        // checked for pace as well as total.
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            beamSeen |= beam.activeSelf;
            soundHeard |= Object.FindObjectsOfType<AudioClip2>().Any(a => a._Clip.name == "Laser");
            counts.Add(GameManager.instance._Followers.Count);
        }
        Assert.Equal(followers - killed, counts.Last());
        // Zip pairs each count with the next one. A run of 4, 4, 3, 2 gives drops of 0, 1, 1,
        // which passes, while a drop of 2 in one frame fails.
        Assert.True(counts.Zip(counts.Skip(1), (a, b) => a - b).All(d => d <= 1), "one at a time");
        Assert.True(beamSeen && soundHeard);
        Assert.False(beam.activeSelf);
    }
}

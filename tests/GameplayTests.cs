/*
 * Plays rounds with a given number of followers. The tests cover tap jumping, track scrolling and
 * segment spawning, scoring, gem pickup and respawn, and how the chain retargets when a follower
 * dies. Tests lay out segments with Track, drive input through Engine and read followers, managers
 * and prefs directly. Ghosts takes the followers out of physics so the track can run undisturbed,
 * and SpawnedKeys samples the names of spawned segments.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class GameplayTests : Play
{
    [Fact]
    public void TapMakesEveryFollowerJumpOneTenthApartButNotOverAButton()
    {
        Round(3);
        Track(-20, "1", "1");
        Wait(2);
        // A tap at this screen point must leave every follower on the ground, judged by a height
        // under 0.01.
        Engine.Tap(980, 1820);
        Wait(0.5f);
        Assert.All(Followers, f => Assert.True(f.transform.position.y < 0.01f));

        Engine.Tap(540, 960);
        float[] lift = new float[3];
        // Frames are stepped one at a time, and the first time each follower leaves the ground is
        // stored; zero marks a follower that has not lifted yet.
        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {
            Engine.Frame();
            for (int i = 0; i < 3; i++)
                if (lift[i] == 0 && Followers[i].transform.position.y > 0.01f)
                    lift[i] = Time.time;
        }
        // Each follower lifts about 0.1 s after the one ahead of it, with 0.03 s of slack for
        // frame timing.
        Assert.InRange(lift[1] - lift[0], 0.07f, 0.13f);
        Assert.InRange(lift[2] - lift[1], 0.07f, 0.13f);
    }

    [Fact]
    public void ASecondTapInTheAirJumpsAgainAndAThirdDoesNot()
    {
        Round(1);
        Track(-20, "1", "1");
        Wait(2);
        Rigidbody body = Followers[0].GetComponent<Rigidbody>();
        Engine.Tap(540, 960);
        Wait(0.3f);
        float before = body.velocity.y;
        Engine.Tap(540, 960);
        Wait(0.05f);
        // A second tap in mid-air raises the upward speed by more than 2.
        Assert.True(body.velocity.y > before + 2, "double jump");
        Wait(0.3f);
        before = body.velocity.y;
        Engine.Tap(540, 960);
        Wait(0.05f);
        // A third tap leaves the speed still falling, so that jump is refused.
        Assert.True(body.velocity.y < before, "third jump refused");
    }

    /// <summary>Followers that touch nothing and stay on the ground line, to watch the track alone.</summary>
    static void Ghosts()
    {
        foreach (MoveTowardsObject f in Followers)
        {
            f.GetComponent<BoxCollider>().enabled = false;
            f.GetComponent<Rigidbody>().useGravity = false;
        }
    }

    [Fact]
    public void TrackScrollsAndSpawnsEndToEndWhileTheChainKeepsItsGaps()
    {
        Round(3);
        Wait(1);
        Ghosts();
        Wait(30);
        LevelManager[] track = Object.FindObjectsOfType<LevelManager>().OrderBy(l => l.transform.position.z).ToArray();
        // After 30 seconds, exactly five segments exist, and each one starts within 0.3 of the
        // previous segment's _End.
        Assert.Equal(5, track.Length);
        for (int i = 1; i < track.Length; i++)
            Assert.InRange(track[i].transform.position.z - track[i - 1]._End.position.z, 0, 0.3f);
        float z = track[0].transform.position.z;
        Wait(1);
        // The front segment moves 16 units back in one second, to one decimal place.
        Assert.Equal(z - 16, track[0].transform.position.z, 1);
        float[] chain = Followers.Select(f => f.transform.position.z).ToArray();
        // The leader stays at z 0, and each follower trails the one ahead of it by 1.2 to 1.3.
        Assert.Equal(0, chain[0], 2);
        for (int i = 1; i < chain.Length; i++)
            Assert.InRange(chain[i - 1] - chain[i], 1.2f, 1.3f);
    }

    static HashSet<string> SpawnedKeys()
    {
        HashSet<string> keys = new HashSet<string>();
        // Sixty spawns give each segment in a set a fair chance to appear.
        for (int i = 0; i < 60; i++)
        {
            HashSet<LevelManager> before = Object.FindObjectsOfType<LevelManager>().ToHashSet();
            SceneSpawner.instance.Spawn();
            // FindObjectsOfType skips inactive objects, and each new segment is deactivated below.
            // So every pass finds exactly the one just spawned, even when an earlier one is
            // reactivated.
            LevelManager made = Object.FindObjectsOfType<LevelManager>().Single(l => !before.Contains(l));
            keys.Add(made.name);
            made.gameObject.SetActive(false);
        }
        return keys;
    }

    [Fact]
    public void HarderSegmentSetsTakeOverAbove500And1000()
    {
        Round(1);
        Ghosts();
        ScoreManager.instance._ScoreInt = 200;
        // The wait lets the game see the new score before the spawns are sampled.
        Wait(0.7f);
        // Subset checks that every spawned name belongs to the set allowed at that score. The
        // Contains checks below prove that a segment specific to the set does appear.
        Assert.Subset(new HashSet<string> { "1", "4", "7", "15", "16", "17" }, SpawnedKeys());
        ScoreManager.instance._ScoreInt = 600;
        Wait(0.7f);
        HashSet<string> medium = SpawnedKeys();
        Assert.Subset(new HashSet<string> { "1", "3", "4", "11", "8", "13", "14", "15", "16", "19" }, medium);
        Assert.Contains("13", medium);
        ScoreManager.instance._ScoreInt = 1100;
        Wait(0.7f);
        HashSet<string> hard = SpawnedKeys();
        Assert.Subset(new HashSet<string> { "1", "3", "11", "8", "12", "9", "14", "18", "19" }, hard);
        Assert.Contains("12", hard);
    }

    [Fact]
    public void EachSecondAddsTheFollowerCount()
    {
        Round(3);
        Ghosts();
        int score = ScoreManager.instance._ScoreInt;
        Wait(1 / 1.6f);
        // One game second at the 1.6 time scale adds the three followers to the score, and the HUD
        // shows the multiplier as x3.
        Assert.Equal(score + 3, ScoreManager.instance._ScoreInt);
        Assert.Contains("Multiplier: <size=75%>x</size>3", Screen());
    }

    [Fact]
    public void GemPickupAddsSavesSoundsAndShowsTheEffect()
    {
        Round(1);
        // A gem time of 0 lets the segment's gems appear at once.
        GameSettings._GemTime = 0;
        Track(-5, "1");
        Wait(0.3f);
        Assert.Equal(2, GameManager.instance._Gems);
        Assert.Equal(2, ObscuredPrefs.GetInt("GEM"));
        Assert.Contains(Object.FindObjectsOfType<AudioClip2>(), a => a._Clip.name == "Gem");
        // Picking up two gems gives a count of 2 saved under GEM, a Gem sound playing and two
        // GetGem effects taken out of the pool.
        Assert.Equal(2, InUse("GetGem"));
        Assert.Equal("2", Line("Gems"));
    }

    [Fact]
    public void GemsComeBackOnlyWhenTheTimerHasRunOutAndItRestartsShorterWithTheUpgrade()
    {
        Round(1);
        GameSettings._GemIncrease = 0.8f;
        GameSettings._GemTime = 0.5f;
        Track(20, "1");
        // While the timer is still running, a fresh segment comes with no gems.
        Assert.DoesNotContain(Object.FindObjectsOfType<Gem>(), g => true);
        Wait(0.5f);
        Track(20, "10");
        Assert.Equal(3, Object.FindObjectsOfType<Gem>().Length);
        // Once the gems come back, the timer restarts at 8, so the last segment below is laid out
        // without gems.
        Assert.Equal(8f, GameSettings._GemTime, 1);
        Engine.Key(KeyCode.Space);
        Wait(1);
        // Gems that are already placed stay after a second of play.
        Assert.Equal(3, Object.FindObjectsOfType<Gem>().Length);
        Track(20, "1");
        Assert.Empty(Object.FindObjectsOfType<Gem>());
    }

    [Fact]
    public void WhenAFollowerDiesTheOneBehindChasesWhatItChased()
    {
        Round(3);
        // The array is taken before any death, so the indices keep naming the same followers.
        MoveTowardsObject[] chain = Followers;
        chain[1].Die(0);
        Assert.Same(chain[0].transform, chain[2].target);
        chain[0].Die(0);
        // With no follower left ahead of it, the last one chases the game's main target, and it is
        // the only one left in Followers.
        Assert.Same(GameManager.instance._Target, chain[2].target);
        Assert.Equal(new[] { chain[2] }, Followers);
    }
}

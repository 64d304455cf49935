/*
 * Checks the visual effects in play: menu tweens, the game-over fade, pooled scenery props,
 * segment lasers and flames, and particle effects that return to the pool or are destroyed. Each
 * test launches the game or starts a round, waits for the effects to run, then reads transforms,
 * colors, sprites and pool state. Waits are tuned around the 1.6 time scale, so 0.5f / 1.6f is
 * half a game second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : Play
{
    [Fact]
    public void MenuTweensRunInAndOut()
    {
        Launch();
        // The sunburst has already rotated away from zero by the time the menu is shown.
        Assert.NotEqual(0, Ui("Sunburst").transform.localEulerAngles.z);
        float tilt = Ui("CurrencyIcon").transform.localEulerAngles.z;
        // Euler angles wrap to the range 0 to 360, so a tilt of -20 reads as 340; the extra 0.5
        // covers rounding.
        Assert.True(tilt <= 20.5f || tilt >= 339.5f, "swings within 20 degrees of upright");
        GameObject title = Ui("Title"), play = Ui("Play");
        Click("Play");
        RectTransform hand = (RectTransform)Ui("Hand").transform;
        // After Play, the hand tween has moved the hand below its anchor. Disable must then hide
        // it and put it back at zero.
        Wait(0.3f);
        Assert.True(hand.anchoredPosition.y < 0);
        hand.GetComponent<MoveTween>().Disable();
        Wait(1);
        Assert.False(hand.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, hand.anchoredPosition);
        // Go scales the title down to zero and slides Play down to -200, and both end up
        // deactivated.
        Click("Go");
        Wait(0.5f);
        Assert.False(title.activeSelf);
        Assert.Equal(Vector3.zero, title.transform.localScale);
        Assert.False(play.activeSelf);
        // The last argument is the number of decimal places that are compared.
        Assert.Equal(-200, ((RectTransform)play.transform).anchoredPosition.y, 1);
    }

    [Fact]
    public void GameOverPanelFadesInWithItsGlowAndFadesOutOnContinue()
    {
        Round(1);
        GameObject over = Ui("GameOverMenu"), glow = Ui("Glow");
        Track(-15, "3", "1");
        Wait(2.5f);
        // The panel fades in to an alpha of 0.8, not full opacity, and 1.5 seconds later its glow
        // has switched off.
        Assert.Equal(0.8f, over.GetComponent<Image>().color.a, 2);
        Wait(1.5f);
        Assert.False(glow.activeSelf);
        Click("Continue");
        Wait(0.5f);
        Assert.False(over.activeSelf);
        // Continue also fades the alpha back to 0 as well as hiding the panel, so the next
        // game-over starts transparent.
        Assert.Equal(0, over.GetComponent<Image>().color.a, 2);
    }

    [Fact]
    public void PropsVaryMoveInPlayAndRetireOnceOutOfSightAndBehind()
    {
        Launch();
        GameObject[] cd = ObjectPooling.instance.GetAllObjects("CD"), fm = ObjectPooling.instance.GetAllObjects("FM");
        // Children 1 to 3 of each CD prop are counted across the whole pool; between 1 and 8 of
        // them must be active.
        int smoke = cd.Sum(p => Enumerable.Range(0, 3).Count(i => p.transform.GetChild(i + 1).gameObject.activeSelf));
        Assert.InRange(smoke, 1, 8);
        // Each FM prop shows either the Tree mesh or the Rock mesh.
        Assert.All(fm, p => Assert.Contains(p.transform.GetChild(1).GetComponent<MeshFilter>().mesh.name, new[] { "Tree", "Rock" }));
        Assert.Equal(150, ObjectPooling.instance.GetAllObjects("FM2")[0].transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder);

        GameObject prop = ObjectPooling.instance.GetObject("FM3", false), slope = ObjectPooling.instance.GetObject("SM1", false);
        prop.transform.position = new Vector3(0, 0, 20);
        prop.SetActive(true);
        // Enabling the prop at z 20 moves it sideways to somewhere between -20 and -10 on x.
        Assert.InRange(prop.transform.position.x, -20, -10);
        slope.transform.position = new Vector3(0, 0, 20);
        slope.SetActive(true);
        Wait(0.5f);
        // Before the round starts, the prop must not move along z.
        Assert.Equal(20, prop.transform.position.z);
        StartRound();
        Wait(1);
        Assert.True(prop.transform.position.z < 15);
        // Once play starts, props move toward lower z and the slope also rises above zero height.
        // Three seconds later the prop has been deactivated.
        Assert.True(slope.transform.position.y > 0 && slope.transform.position.z < 15);
        Wait(3);
        Assert.False(prop.activeSelf);
        Material sky = Object.FindObjectsOfType<Parallax>().Single().GetComponent<Renderer>().sharedMaterial;
        // The sky texture offset scrolls at half a unit per second of Time.time, compared to three
        // decimal places.
        Assert.Equal(Time.time * 0.5f, sky.mainTextureOffset.x, 3);
    }

    [Fact]
    public void SegmentDecorLasersAndFlamesAnimateAndResetForReuse()
    {
        Round(1);
        Track(30, "8", "9", "13");
        GameObject lasers = Object.FindObjectsOfType<StaticLaser>().Single().transform.parent.gameObject;
        GameObject[] beams = Enumerable.Range(0, lasers.transform.childCount).Select(i => lasers.transform.GetChild(i).gameObject).Where(g => g.name == "Laser").ToArray();
        // At this point, exactly two of the segment's Laser children are active.
        Assert.Equal(2, beams.Count(b => b.activeSelf));
        Transform moving = Object.FindObjectsOfType<MovingLaser>().Single().transform;
        SpriteRenderer flame = Object.FindObjectsOfType<SpriteFlicker>().Single().GetComponent<SpriteRenderer>();
        SpriteRenderer tinted = Object.FindObjectsOfType<TintFlicker>().Single().GetComponent<SpriteRenderer>();
        Wait(0.1f);
        Assert.True(moving.localPosition.z > 5);
        Assert.StartsWith("Flame", flame.sprite.name);
        Assert.InRange(System.Math.Abs(flame.transform.localScale.y), 6, 9);
        Assert.True(flame.color.a < 1);
        Assert.True(tinted.color.g < 1);
        // Deactivating the segment must turn every beam back on and reset the tint to white, so a
        // reused segment starts out whole.
        lasers.transform.parent.gameObject.SetActive(false);
        Assert.All(beams, b => Assert.True(b.activeSelf));
        Assert.Equal(Color.white.g, tinted.color.g);
    }

    [Fact]
    public void PooledEffectsGoBackToThePoolAndOneOffsAreDestroyed()
    {
        Launch();
        GameObject gem = ObjectPooling.instance.GetObject("GetGem", false), death = ObjectPooling.instance.GetObject("CharacterDie", false);
        gem.SetActive(true);
        death.SetActive(true);
        // The burn effect is cloned from its prefab rather than taken from a pool, so it has to
        // destroy itself.
        GameObject burn = Object.Instantiate(FollowerEffect());
        Wait(0.5f / 1.6f);
        Assert.False(gem.GetComponent<ParticleSystem>().isEmitting);
        // The gem stops emitting after half a game second and has been deactivated by one and a
        // half.
        Wait(1f / 1.6f);
        Assert.False(gem.activeSelf);
        Assert.False(death.activeSelf);
        // A destroyed Unity object compares equal to null only through its overloaded ==, which is
        // why this check is used instead of Assert.Null.
        Assert.True(burn == null);
    }

    /// <summary>The burn effect a follower makes, a prefab that is not pooled.</summary>
    static GameObject FollowerEffect() => (GameObject)typeof(MoveTowardsObject).GetField("_Burn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .GetValue(ObjectPooling.instance.GetObject("Follower", false).GetComponent<MoveTowardsObject>());
}

/*
 * Tests three components that no scene provides by building each one at runtime. A static ground
 * box comes first. Each body then gets colliders, a rigidbody and its private fields filled by
 * reflection before activation, and time is advanced with Engine.Run and Engine.Frame. The player
 * test checks run speed, a ground-level shadow, jumps that only lift from the ground, and death on
 * a Death trigger. The follower tests check one jump per ground contact, and a dropped teleporter
 * follower ending up in both follower lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Player, PlayerFollow and TeleporterFollower are in neither scene; these place them on a ground box.</summary>
public class UnplacedTests : Play
{
    static GameObject Ground()
    {
        GameObject g = new GameObject("Ground");
        g.tag = "Ground";
        g.layer = Scenes.GroundLayer;
        BoxCollider b = g.AddComponent<BoxCollider>();
        // A box one unit tall centred at -0.5 has its top face at y = 0, which the shadow height
        // check relies on.
        b.center = new Vector3(0, -0.5f, 0);
        b.size = new Vector3(10, 1, 400);
        return g;
    }

    static T Body<T>(string name, float y, params (string field, object value)[] fields) where T : MonoBehaviour
    {
        GameObject g = new GameObject(name);
        // Kept inactive so the component's Awake and OnEnable run only after the reflected fields
        // are in place.
        g.SetActive(false);
        g.transform.position = new Vector3(0, y, 0);
        g.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        g.AddComponent<Rigidbody>();
        T c = g.AddComponent<T>();
        foreach ((string field, object value) in fields)
            typeof(T).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, value);
        g.SetActive(true);
        return c;
    }

    [Fact]
    public void PlayerRunsAtTheMainSpeedKeepsItsShadowOnTheGroundJumpsOnlyGroundedAndDiesOnDeath()
    {
        Ground();
        GameObject shadow = Engine.Prefab(new GameObject("Shadow")), puff = Engine.Prefab(new GameObject("Puff"));
        GameSettings._MainSpeed = 10;
        // The mask holds just the ground layer's bit.
        Player player = Body<Player>("Player", 1, ("shadow", shadow.transform), ("_PartDie", puff), ("_Ground", (LayerMask)(1 << Scenes.GroundLayer)));
        Rigidbody body = player.GetComponent<Rigidbody>();
        Engine.Run(0.5f);
        Assert.Equal(10, body.velocity.z);
        Transform shade = Object.FindObjectsOfType<Transform>().Single(t => t.name == "Shadow");
        Assert.Equal(0, shade.position.y, 3);
        Assert.Equal(player.transform.position.z, shade.position.z, 1);
        player.Jump();
        Engine.Run(0.1f);
        Assert.True(body.velocity.y > 5);
        player.Jump();
        Engine.Run(0.05f);
        // A second jump while airborne must not add lift, so upward speed stays below 9.
        Assert.True(body.velocity.y < 9);
        GameObject death = new GameObject("Hole");
        death.tag = "Death";
        BoxCollider hole = death.AddComponent<BoxCollider>();
        hole.isTrigger = true;
        // A 10-unit trigger centred on the player overlaps it immediately.
        hole.center = player.transform.position;
        hole.size = new Vector3(10, 10, 10);
        // Two frames give the trigger contact and Unity's deferred Destroy time to take effect.
        Engine.Frame();
        Engine.Frame();
        Assert.True(player == null);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Puff");
    }

    [Fact]
    public void PlayerFollowJumpsOncePerGroundContact()
    {
        Ground();
        PlayerFollow follow = Body<PlayerFollow>("Follow", 0.5f);
        Engine.Run(0.5f);
        Rigidbody body = follow.GetComponent<Rigidbody>();
        follow.Jump();
        Engine.Run(0.2f);
        float up = body.velocity.y;
        follow.Jump();
        Engine.Frame();
        Assert.True(body.velocity.y <= up);
        // Long enough to land again, so the next jump counts as a new ground contact.
        Engine.Run(2.5f);
        follow.Jump();
        Engine.Frame();
        Assert.True(body.velocity.y > 5);
        Assert.Same(follow, PlayerFollow.instance);
    }

    [Fact]
    public void TeleporterFollowerDropsInAndJoinsTheSecondChain()
    {
        Round(1);
        GameObject g = new GameObject("Dropper");
        g.SetActive(false);
        g.transform.position = new Vector3(0, 20, 0);
        TeleporterFollower t = g.AddComponent<TeleporterFollower>();
        g.SetActive(true);
        // The follower starts at zero scale and must both fall and grow within 0.2 s.
        Assert.Equal(Vector3.zero, g.transform.localScale);
        Wait(0.2f);
        Assert.True(g.transform.position.y < 20 && g.transform.localScale.x > 0);
        Wait(0.3f);
        Assert.True(t == null);
        Assert.Single(GameManager.instance._Followers2);
        Assert.Single(GameManager.instance._Followers);
    }
}

/*
 * Sends a four-follower chain through a portal segment and checks the split into two chains and
 * the later merge. One follower is set burning first so it can be traced across the split. The
 * test then steps 400 frames while sampling the multiplier text, both follower lists and the
 * teleport flag, and checks the end state after the loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PortalTests : Play
{
    [Fact]
    public void PortalSplitsTheChainInTwoAndTheEndPortalMergesItStaggered()
    {
        Round(4);
        // The burning mark shows which half carries that follower. Its later explosion explains
        // why three followers remain at the end.
        Followers[0]._Burning = true;
        Track(-5, "5", "1", "1", "1");
        int ticksWhileTeleporting = 0;
        string shown = Line("Multiplier");
        List<int> merging = new List<int>();
        bool split = false;
        for (int i = 0; i < 400; i++)
        {
            Engine.Frame();
            // Only frames where the multiplier text changed during teleporting are counted.
            // Comparing against the previous frame's text is what makes this a change test.
            if (GameSettings._IsTeleporting && Line("Multiplier") != shown)
            {
                ticksWhileTeleporting++;
                Assert.Equal("<size=75%>x</size>" + GameSettings._Multipler, Line("Multiplier"));
            }
            shown = Line("Multiplier");
            GameManager gm = GameManager.instance;
            // The split flag makes this block run once, on the first frame where each list holds
            // two and teleporting has ended.
            if (!split && gm._Followers.Count == 2 && gm._Followers2.Count == 2 && !GameSettings._IsTeleporting)
            {
                split = true;
                Wait(0.5f);
                Assert.All(gm._Followers2, f => Assert.InRange(f.transform.position.y, 15f, 16f));
                Assert.All(gm._Followers, f => Assert.InRange(f.transform.position.y, -0.1f, 1f));
                Assert.Single(gm._Followers.Concat(gm._Followers2), f => f._Burning);
            }
            // Once the second chain is empty, the main chain's size is logged each frame, so the
            // merge pace can be checked.
            if (split && gm._Followers2.Count == 0)
                merging.Add(gm._Followers.Count);
        }
        Assert.True(split);
        Assert.Equal(3, GameManager.instance._Followers.Count); // the burning one has exploded
        Assert.Empty(GameManager.instance._Followers2);
        Assert.All(Followers, f => Assert.InRange(f.transform.position.y, -0.1f, 1f));
        Assert.True(merging.Zip(merging.Skip(1), (a, b) => b - a).All(d => d <= 1), "one at a time");
        Assert.True(ticksWhileTeleporting > 0);
        Assert.False(GameSettings._IsTeleporting);
    }
}

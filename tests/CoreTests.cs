/*
 * Checks the Messenger, StateMachine and Stopwatch using SceneTest's quarter-second frames. It
 * covers delivery order and ref answers through a parent-child hierarchy, removing listeners and a
 * signature check. It also covers the exit-enter-update order of state changes, and a stopwatch's
 * scaled count, display text and milestone broadcasts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : SceneTest
{
    [Fact]
    public void Messenger_ReachesChildrenAfterParents_CarriesAnswers_AndChecksSignatures()
    {
        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.parent = parent.transform;
        var heard = new List<string>();
        // Parent adds one and child multiplies by ten, so 1 becomes 2 and then 20; the other order
        // would give 11.
        Messenger<int>.AddListener(parent, "Ping", (ref int n) => { heard.Add("parent"); n += 1; });
        Messenger<int>.AddListener(child, "Ping", (ref int n) => { heard.Add("child"); n *= 10; });

        int answer = 1;
        Assert.True(Messenger<int>.Broadcast(parent, "Ping", ref answer));
        Assert.Equal(new[] { "parent", "child" }, heard);
        Assert.Equal(20, answer);

        int calls = 0;
        Callback count = () => calls++;
        var other = new GameObject("Unrelated");
        Messenger.AddListener(child, "Tick", count);
        Messenger.AddListener(other, "Tick", count);
        // Reaches both listeners, though the second object is outside the hierarchy that holds the
        // first.
        Messenger.BroadcastToAllListeners("Tick");
        Assert.Equal(2, calls);

        Messenger.RemoveListener(child, "Tick", count);
        Messenger.RemoveListener(other, "Tick", count);
        Messenger.BroadcastToAllListeners("Tick");
        Assert.Equal(2, calls);
        // Ping's listeners take a ref int, so a broadcast with no argument is expected to throw.
        Assert.Throws<Exception>(() => Messenger.Broadcast(parent, "Ping"));
    }

    [Fact]
    public void StateMachine_ExitsThenEnters_AndUpdatesEachFixedStep()
    {
        var machine = Make<StateMachine>();
        var log = new List<string>();
        StateMachine.State a = e => log.Add("A " + e);
        StateMachine.State b = e => log.Add("B " + e);
        machine.SetPreStateUpdate(() => log.Add("pre"));
        machine.SetPostStateUpdate(() => log.Add("post"));
        machine.ChangeState(a);
        log.Clear();

        machine.ChangeState(b);
        Step();
        // A change to the state that is already current is expected to log nothing.
        machine.ChangeState(b);
        Assert.Equal(new[] { "A EXIT", "B ENTER", "pre", "B UPDATE", "post" }, log);

        log.Clear();
        // Unlike ChangeState, TriggerState leaves and re-enters the current state.
        machine.TriggerState(b);
        Assert.Equal(new[] { "B EXIT", "B ENTER" }, log);
    }

    [Fact]
    public void Stopwatch_CountsAtItsScale_ShowsItsText_AndBroadcastsTheMilestone()
    {
        var watch = Make<Stopwatch>(null, typeof(Text));
        int milestones = 0;
        Messenger.AddListener(new GameObject("Listener"), "Milestone", () => milestones++);
        watch.m_Scale = 2f;
        watch.m_DisplayMode = Stopwatch.DisplayModes.DisplayAsTotal;
        watch.milestoneToTriggerMethodAt = 1.25f;
        watch.messageToBroadcast = "Milestone";

        // Four frames make one second; at scale 2 that is 2 s, crossing the 1.25 milestone once.
        Step(4);
        Assert.Equal(2f, watch.GetElapsed());
        Assert.Equal(":02", watch.GetComponent<Text>().text);
        Assert.Equal(1, milestones);

        watch.Pause();
        Step();
        Assert.Equal(2f, watch.GetElapsed());

        watch.Go();
        // 3 h 4 min less half a second; one frame at scale 2 adds the missing 0.5 s, so the clock
        // reads 03:04.
        watch.SetElapsed(3600f * 3 + 60f * 4 - 0.5f);
        watch.m_DisplayMode = Stopwatch.DisplayModes.DisplayAsClock;
        Step();
        Assert.Equal("03:04", watch.GetComponent<Text>().text);

        watch.Reset();
        Assert.Equal(0f, watch.GetElapsed());
    }

    [Fact]
    public void Stopwatch_MilestoneFiresOnceEachWayAcross()
    {
        var watch = Make<Stopwatch>();
        int milestones = 0;
        Messenger.AddListener(new GameObject("Listener"), "Milestone", () => milestones++);
        watch.milestoneToTriggerMethodAt = 1.1f;
        watch.messageToBroadcast = "Milestone";

        Step(8);
        Assert.Equal(1, milestones);

        watch.m_Scale = -1f;
        // Eight frames at scale -1 run the count back across 1.1, which fires the milestone a
        // second time.
        Step(8);
        Assert.Equal(2, milestones);
    }
}

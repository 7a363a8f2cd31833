/*
 * Checks two tween extensions by stepping the frame clock. The heartbeat scales up and back, with
 * each beat shorter than the last. The text jump counts up over its duration and then runs its
 * callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoTweenExtensionTests : Fresh
{
    [Fact]
    public void HeartbeatScalesUpAndBackEachBeatQuickerThanTheLast()
    {
        Transform t = new GameObject("heart").transform;
        t.DoAnimation_heartbeat(1, 2, 1);
        Frame.Run(0.5f);
        Assert.Equal(1.2f, t.localScale.x, 3);
        Frame.Run(0.5f);
        Assert.Equal(1f, t.localScale.x, 3);
        // The second beat takes half as long as the first: it peaks after 0.25 s instead of 0.5 s.
        Frame.Run(0.25f);
        Assert.Equal(1.2f, t.localScale.x, 3);
        Frame.Run(0.25f);
        Assert.Equal(1f, t.localScale.x, 3);
    }

    [Fact]
    public void TextJumpCountsOverItsDurationThenCallsBack()
    {
        Text text = new GameObject("num").AddComponent<Text>();
        bool done = false;
        text.TextJump(0, 10, 2, () => done = true);
        Frame.Run(1);
        Assert.NotEqual("10", text.text);
        Assert.False(done);
        // Runs a little past the 2-second duration, so the last frame falls after the tween has
        // ended.
        Frame.Run(1.05f);
        Assert.Equal("10", text.text);
        Assert.True(done);
    }
}

/*
 * Checks that MainGame takes each interstitial's two numbers from AdPlatform's extra parameters
 * after its startup delay, falls back to defaults for unknown keys, and gates ads on
 * AllHaveAnswer.
 */
using UnityEngine;
using Xunit;

public class MainGameTests : Fresh
{
    [Fact]
    public void InterstitialSettingsComeFromTheAdPlatformAndGateByAnswerCount()
    {
        GameData data = Init();
        AdPlatform.IntExtraParams["win_close_half"] = "2,5";
        MainGame game = new GameObject("MainGame").AddComponent<MainGame>();
        Frame.Run(1);
        // One second in, the settings have not been read yet, so no ad is allowed. By five
        // seconds, "2,5" has been parsed.
        Assert.False(game.HaveIntAd("win_close_half"));
        Frame.Run(4);
        Assert.Equal(new[] { 2, 5 }, game.GetInfo("win_close_half"));
        Assert.Equal(new[] { 0, 1 }, game.GetInfo("tx_half"));
        Assert.Equal(new[] { 1, 3 }, game.GetInfo("other"));

        PlayerPrefs.SetInt("AllHaveAnswer", 5);
        // With [2, 5], five answers allow the ad, while four and zero do not.
        Assert.True(game.HaveIntAd("win_close_half"));
        Assert.True(game.HaveIntAd("tx_half"));
        PlayerPrefs.SetInt("AllHaveAnswer", 4);
        Assert.False(game.HaveIntAd("win_close_half"));
        PlayerPrefs.SetInt("AllHaveAnswer", 0);
        Assert.False(game.HaveIntAd("win_close_half"));

        // The first check of "other" at zero answers is false and leaves its numbers at [0, 1],
        // after which the next check is true.
        Assert.False(game.HaveIntAd("other"));
        Assert.Equal(new[] { 0, 1 }, game.GetInfo("other"));
        Assert.True(game.HaveIntAd("other"));
    }
}

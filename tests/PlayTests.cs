/*
 * Plays the full game scene through scripted commands (tap, toggle, type, key, wait, pause,
 * resume) and reads texts, sprites, components and active flags by path. The tests cover loading,
 * the new-player guide, questions and speech, the lottery, red packets, bubbles, the barrage,
 * settings, the GM panel, quitting, pausing and returning players. Most tests start from Guide,
 * which leaves the player on the second question. Several use Relaunch to check what survives a
 * restart.
 */
using System;
using System.IO;
using Crosstales.RTVoice;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Scene
{
    [Fact]
    public void LaunchFillsTheLoadingBarThenOpensTheMainScreen()
    {
        Host.Program.BuildScene(false);
        // Loading does not advance until the server clock answers, as the next test shows. So the
        // test waits in real time first, and the two 0.8-second runs then catch the bar mid-way
        // and the switch to MainUI.
        RunUntil(() => Tool.Utils.Time.GameClock2.GameClock.ServerDataSuccess.Value);
        Frame.Run(0.8f);
        Assert.InRange(Get<Image>("LoadingUI/imgPro").fillAmount, 0.3f, 0.7f);
        Frame.Run(0.8f);
        Assert.True(Active("MainUI"));
        Assert.False(Active("LoadingUI"));
    }

    [Fact]
    public void WithoutTheServerTheLoadingScreenWaits()
    {
        // Closes the shared server so the clock request fails. The finally restarts it on the same
        // port for later tests.
        Server?.Close();
        try
        {
            Host.Program.BuildScene(false);
            // A second of real-time, zero-length frames lets the failed request come back before
            // five seconds of game time run.
            for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end;) Frame.Step(0);
            Frame.Run(5);
            Assert.True(Active("LoadingUI"));
            Assert.Equal(0, Get<Image>("LoadingUI/imgPro").fillAmount);
            Assert.Null(Find("MainUI"));
        }
        finally
        {
            Server = GameServer.Program.Start(GameServer.Program.DefaultPort);
        }
    }

    [Fact]
    public void NewPlayerGuidePointsAtTheRightAnswerAndPaysTheNewPlayerReward()
    {
        Launch();
        Do("wait 1.3");
        Assert.Equal("一年共有多少天?", Text("MainUI/txtProblem"));
        Assert.True(Active("NewGuide1UI"));
        Assert.True(Active("MainUI/Mask"));
        Do("tap NewGuide1UI/btnClose");
        Assert.False(Active("MainUI/Mask"));
        // The guide finger must lie within 30 units of the right-answer button.
        Assert.InRange(Vector3.Distance(Find("MainUI/btnRight").position, Find("UIGuidePanel/finger").position), 0, 30);
        Do("tap MainUI/btnRight");
        Assert.Equal("回答正确", Text("SettlementUI/txtResult"));
        Do("tap SettlementUI/btnNext");
        Assert.False(Active("UIGuidePanel"));
        // The new-player reward is 0.10 and shows without the piggy-bank image.
        Assert.Equal("+0.10<size=43>元</size>", Text("AcquisitionRedUI/txtAdd"));
        Assert.False(Active("AcquisitionRedUI/imgPig"));
        Assert.Equal("一周有几天?", Text("MainUI/txtProblem"));
        Assert.Equal(1, Data.NewReward);
    }

    [Fact]
    public void QuestionsAreSpokenAndAnsweredAndTheNextOneLocksTheButtonsForASecond()
    {
        Guide();
        Assert.Equal("一周有几天?", Speaker.LastText);
        int spoken = Speaker.SpokenCount;
        // Ten seconds without an answer speak the question once more.
        Do("wait 10");
        Assert.Equal(spoken + 1, Speaker.SpokenCount);
        // The button showing 5天 is taken as the wrong answer.
        string wrong = Text("MainUI/btnLeft/Text") == "5天" ? "MainUI/btnLeft" : "MainUI/btnRight";
        Do("tap " + wrong);
        Assert.Equal("回答错误", Text("SettlementUI/txtResult"));
        Assert.Equal(Color.red, Get<Image>(wrong).color);
        Assert.False(Get<Button>(wrong).interactable);
        Do("tap SettlementUI/btnNext");
        Assert.Equal("太阳从哪边升起?", Text("MainUI/txtProblem"));
        // A wrong answer resets ContinuousRight but still counts in both answer totals. The next
        // question then locks both buttons for one second.
        Assert.Equal((0, 2, 2), (Data.ContinuousRight, Data.HaveAnswer1, Data.AllHaveAnswer));
        Assert.False(Get<Button>("MainUI/btnLeft").interactable || Get<Button>("MainUI/btnRight").interactable);
        Do("wait 1");
        Assert.True(Get<Button>("MainUI/btnLeft").interactable && Get<Button>("MainUI/btnRight").interactable);
        Answer(true);
        Assert.Equal((1, 2), (Data.ContinuousRight, Data.AllRightAnswer));
    }

    [Fact]
    public void LotteryCountsDownAfterTheLevelOfRightAnswersThenSetsTheNextLevel()
    {
        Guide();
        // Three right answers reach level 3, which starts the lottery countdown. After 601 s it
        // expires: LuckyTimes becomes 1, and the next level, 5, shows as 0/5.
        for (int i = 0; i < 3; i++) Answer(true);
        Assert.StartsWith("本次抽奖时间剩余", Text("MainUI/txtLotteryRight"));
        Assert.True(Active("MainUI/btnLottery/Image"));
        Assert.True(Data.isCanLucky);
        Do("wait 601");
        Assert.Equal((1, 5, false), (Data.LuckyTimes, Data.LuckySurplus, Data.isCanLucky));
        Assert.Equal("0/5", Text("MainUI/txtPro"));
    }

    [Fact]
    public void TimedRedPacketPaysThroughAVideoThenRestsFor180Seconds()
    {
        Guide();
        Do("tap AcquisitionRedUI/btnGet", "wait 10");
        Assert.Matches("^09:[0-4][0-9]$", Text("MainUI/limitWDText"));
        Do("tap MainUI/btnLimit");
        Assert.Matches("^09:5[89]$", Text("LimitRedUI/txtTime"));
        // Opening pays through one video, hides the button and shows the reward popup with the
        // piggy-bank image. The button comes back after 180 s.
        Do("tap LimitRedUI/btnOpen");
        Assert.Equal(1, Data.AllVideos);
        Assert.False(Active("LimitRedUI"));
        Assert.True(Active("AcquisitionRedUI/imgPig"));
        Assert.False(Active("MainUI/btnLimit"));
        Do("wait 180");
        Assert.True(Active("MainUI/btnLimit"));
    }

    [Fact]
    public void BubblesMoveAndBobAndPayThroughAVideoUntilTheNextQuestion()
    {
        Guide();
        Vector3 moving = Find("MainUI/paopao").localPosition, bobbing = Find("MainUI/paopao2").localPosition;
        Do("wait 0.5");
        Assert.NotEqual(moving, Find("MainUI/paopao").localPosition);
        Assert.Equal(bobbing.x, Find("MainUI/paopao2").localPosition.x);
        Assert.NotEqual(bobbing.y, Find("MainUI/paopao2").localPosition.y);
        // Places bubble1 at (300, 200). Over 40 steps of 0.4 s, paopao must stay within |x| ≤ 340
        // and a y of 10 to 190.
        Find("MainUI/bubble1").localPosition = new Vector3(300, 200);
        for (int i = 0; i < 40; i++)
        {
            Do("wait 0.4");
            Vector3 p = Find("MainUI/paopao").localPosition;
            Assert.True(Math.Abs(p.x) <= 340.1f && Math.Abs(p.y - 100) <= 90.1f, p.ToString());
        }
        Do("tap MainUI/paopao");
        Assert.True(Active("PaoPaoOpenUI"));
        Assert.False(Active("MainUI/paopao"));
        Do("tap PaoPaoOpenUI/btnOpen");
        Assert.False(Active("PaoPaoOpenUI"));
        Assert.True(Active("AcquisitionRedUI/imgPig"));
        Assert.Equal(1, Data.AllVideos);
        Answer(true);
        Assert.True(Active("MainUI/paopao"));
    }

    [Fact]
    public void RewardPopupPaysBalanceAndPiggyBankAndFliesIcons()
    {
        Guide();
        Do("tap MainUI/paopao", "tap PaoPaoOpenUI/btnOpen");
        // The offered piggy-bank amount is read from the popup, so the main screen can be checked
        // against it.
        int pig = int.Parse(Text("AcquisitionRedUI/txtPigAdd").TrimStart('+'));
        Do("tap AcquisitionRedUI/btnGet");
        Assert.Equal(0.1f, Data.RMB, 4);
        Assert.Equal(pig.ToString(), Text("MainUI/txtPig"));
        // TopUI goes from 3 children to 23 and back to 3 after three seconds, so 20 flying icons
        // are made and removed. The balance text changes only after that wait.
        Assert.Equal(23, Find("TopUI").childCount);
        Assert.Equal("0.00元", Text("MainUI/txtRmb"));
        Do("wait 3");
        Assert.Equal("0.10元", Text("MainUI/txtRmb"));
        Assert.Equal(3, Find("TopUI").childCount);
        // Choosing the lucky button on the reward popup closes it and opens LuckyUI.
        Do("tap MainUI/paopao2", "tap PaoPaoOpenUI/btnOpen", "tap AcquisitionRedUI/btnLucky");
        Assert.True(Active("LuckyUI"));
        Assert.False(Active("AcquisitionRedUI"));
    }

    [Fact]
    public void BarrageTurnsOffAndStaysOffOnTheNextLaunch()
    {
        Guide();
        float x = Find("MainUI/t0").position.x;
        Do("wait 1");
        Assert.NotEqual(x, Find("MainUI/t0").position.x);
        Assert.StartsWith("恭喜", Text("MainUI/t0"));
        Do("toggle MainUI/tglBarrage");
        Assert.False(Active("MainUI/t0"));
        // After Relaunch the toggle is still off, so the choice is saved. Turning it back on
        // stores 0 in HorseConfig.
        Relaunch();
        Assert.False(Get<Toggle>("MainUI/tglBarrage").isOn);
        Assert.False(Active("MainUI/t0"));
        Do("toggle MainUI/tglBarrage");
        Assert.True(Active("MainUI/t0"));
        Assert.Equal(0, Data.HorseConfig);
    }

    [Fact]
    public void SettingsStoreEachToggleAndSetTheVolumes()
    {
        Guide();
        Do("tap MainUI/btnSetting");
        Assert.Equal("ID:" + AdPlatform.DeviceId(), Text("SettingUI/txtID"));
        Assert.Equal("head", SpriteOf("SettingUI/imgHead"));
        Do("toggle SettingUI/tglSound", "toggle SettingUI/tglMusic", "toggle SettingUI/tglVibrator");
        // A record of 1 means switched off. Both category volumes drop to 0, and switching back
        // restores 70 and 100.
        Assert.Equal((1, 1, 1), (Data.SoundRecord, Data.MusicRecord, Data.VibratorRecord));
        Assert.Equal((0f, 0f), (AudioController.GetCategoryVolume("Bgm"), AudioController.GetCategoryVolume("Music")));
        Do("toggle SettingUI/tglSound", "toggle SettingUI/tglMusic");
        Assert.Equal((0, 0), (Data.SoundRecord, Data.MusicRecord));
        Assert.Equal((70f, 100f), (AudioController.GetCategoryVolume("Bgm"), AudioController.GetCategoryVolume("Music")));
    }

    [Fact]
    public void GmPanelAddsBalanceSetsEcpmAndVideosAndSwitchesVideosOff()
    {
        Guide();
        Do("toggle MainUI/tglGM", "tap GMUI/btnAddIcon");
        Assert.Equal(10f, Data.RMB, 3);
        // A non-number in the video field leaves AllVideos at 0. With 12 typed and videos switched
        // off, a bubble opens straight to the reward popup and AllVideos is 12.
        Do("type GMUI/ecpmInput 50", "type GMUI/videoInput abc");
        Assert.Equal(50f, ConfigMgr.Instance.ecpm);
        Assert.Equal(0, Data.AllVideos);
        Do("type GMUI/videoInput 12", "toggle GMUI/tglVideo", "tap MainUI/paopao", "tap PaoPaoOpenUI/btnOpen");
        Assert.Equal(12, Data.AllVideos);
        Assert.True(Active("AcquisitionRedUI"));
        Do("toggle MainUI/tglGM");
        Assert.False(Active("GMUI"));
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Guide();
        Do("key Escape");
        Assert.True(Active("ExitUI"));
        Do("tap ExitUI/btnNo");
        Assert.False(Active("ExitUI"));
        Do("key Escape", "tap ExitUI/btnQuit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void PauseSilencesSpeechAndResumeShowsTheAwakenAdOrSpeaksAgain()
    {
        Guide();
        // Pausing silences speech. The first resume shows the awaken ad (isVedioing), so speech
        // stays paused, and a later pause and resume speaks again.
        Do("wait 3", "pause");
        Assert.True(Speaker.isPaused);
        Do("resume");
        Assert.True(Speaker.isPaused);
        Assert.True(Data.isVedioing);
        Do("pause", "resume");
        Assert.False(Speaker.isPaused);
    }

    [Fact]
    public void ReturningPlayerSeesSplashThenResearchThenDailySignIn()
    {
        Guide();
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Captures console output to find the splash ad logged during Relaunch, and restores the
        // console even if Relaunch throws.
        Console.SetOut(log);
        try { Relaunch(); }
        finally { Console.SetOut(console); }
        Assert.Contains("[ad] show splash", log.ToString());
        Assert.True(Active("UserResearchUI"));
        Do("type UserResearchUI/ageInput 40", "tap UserResearchUI/btnOk");
        Assert.Equal((40, 1), (Data.UserAge, Data.NewResearch));
        Assert.Equal("太阳从哪边升起?", Text("MainUI/txtProblem"));
        Relaunch();
        // The next launch offers the daily sign-in. Once signed, a further launch does not offer
        // it.
        Assert.True(Active("SiginUI"));
        Do("tap SiginUI/btnSigin");
        Assert.Equal(1, Data.SiginTimes);
        Assert.False(Active("SiginUI"));
        Relaunch();
        Assert.False(Active("SiginUI"));
    }

    [Fact]
    public void SecondGuideOpensAfterNewAnswerPlusOneRightAnswersThenWithdraw()
    {
        Guide();
        // Sets the right-answer count to newAnswer, so one more right answer opens the second
        // guide.
        PlayerPrefs.SetInt("AllRightAnswer", Data.newAnswer);
        Answer(true);
        Assert.True(Active("NewGuide2UI"));
        Assert.True(Active("MainUI/btnWD/Image"));
        Do("tap NewGuide2UI/btnClose");
        Assert.True(Active("WithdrawUI"));
    }

    [Fact]
    public void TallScreenMovesTheTopBarDown()
    {
        // With a 2340-pixel screen, the top bar ends 60 lower once the opening animation has run,
        // and MainUI's Animator is then disabled.
        Screen.height = 2340;
        Launch();
        float y = Find("MainUI/top").localPosition.y;
        Do("wait 1.6");
        Assert.Equal(y - 60, Find("MainUI/top").localPosition.y);
        Assert.False(Get<Animator>("MainUI").enabled);
    }

    [Fact]
    public void GuideOverlayHintsTheTargetLetsClicksThroughItAndClosesOnTap()
    {
        Guide();
        var target = (RectTransform)Find("MainUI/btnLottery");
        GameManager.instance.ShowGuideView(target);
        Assert.True(Active("UIGuidePanel/hintObj") && Active("UIGuidePanel/clickGoOn"));
        Assert.Equal("抽奖即可提现！微信秒到账！\n任意点击继续", Text("UIGuidePanel/txtStr"));
        // The overlay is drawn at about 0.47 alpha.
        Assert.Equal(0.47f, Get<Image>("UIGuidePanel/guideView").color.a, 2);
        GuideView view = Get<GuideView>("UIGuidePanel/guideView");
        Vector2 centre = Camera.main.WorldToScreenPoint(target.position);
        // The overlay rejects raycasts at the target's centre, so taps reach the target, and
        // accepts them 200 px above.
        Assert.False(view.IsRaycastLocationValid(centre, Camera.main));
        Assert.True(view.IsRaycastLocationValid(new Vector2(centre.x, centre.y + 200), Camera.main));
        Do("tap UIGuidePanel/clickGoOn");
        Assert.False(Active("UIGuidePanel"));
    }
}

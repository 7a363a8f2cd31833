/*
 * Keeps the player's progress, settings and withdraw history for a question game that pays out
 * money amounts. It is a lazily created singleton: most counters live in PlayerPrefs behind
 * properties, while a LocalData object is loaded and saved as a whole through SaveGame under one
 * key. OnInit must run before the rest is used; it loads or creates LocalData, applies the daily
 * reset, orders the question bank, picks the draw tier and hooks the WeChatContral withdraw
 * events. Property setters chain into one another (one answer raises AllHaveAnswer, then
 * DayHaveAnswer, then the day stats) and push values into ReactiveProperty fields for observers.
 * Reward amounts come from config lists fetched from ConfigMgr on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGamePro;
using EasyExcelGenerated;
using Tool.Utils.Time.GameClock2;
using UniRx;
using UnityEngine;
using Random = System.Random;

public class GameData
{
    /// <summary>
    /// Backing field for Instance: created on the first read of Instance and then reused for the
    /// rest of the process.
    /// </summary>
    private static GameData mInstace;

    public static GameData Instance
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new GameData();
            }

            return mInstace;
        }
    }

    #region 配置文件

    /// <summary>
    /// Filled from config id 1 near the end of OnInit, so it is null until OnInit has run.
    /// </summary>
    public GlobalConfig globalConfig;
    /// <summary>
    /// Question bank, loaded by the first UpdateAnswerConfig and reordered in place there;
    /// GetAnswerConfig indexes straight into it.
    /// </summary>
    private List<AnswerConfig> answerConfigs;
    /// <summary>
    /// A null eCPMConfigs is the signal for InitConfig, which fills this list and the next three
    /// together.
    /// </summary>
    private List<ECPMConfig> eCPMConfigs;
    private List<VideoDampingConfig> videoDampings;
    private List<WithDrawDampingConfig> withDrawDampings;
    private List<RewardConfig> rewardConfigs;
    /// <summary>
    /// Loaded on its own by the first GetRepetitionKey call rather than by InitConfig.
    /// </summary>
    private List<RepetitionWDConfig> repetitionWDConfigs;

    #endregion

    /// <summary>
    /// SaveGame key for LocalData; SaveData writes under it and OnInit reads it, so changing it
    /// leaves existing saves unread.
    /// </summary>
    private string loaclKey = "localData";
    public LocalData localData;
    public DrawConfig currDrawConfig;
    /// <summary>
    /// Only ever cleared here, by UpdateLucky.
    /// </summary>
    public bool isCanLucky;
    /// <summary>
    /// Withdraw amounts for display, rebuilt by UpdateWDList; the list is created in OnInit, so
    /// UpdateWDList needs OnInit to have run.
    /// </summary>
    public List<float> withdrawList;
    /// <summary>
    /// Clock time captured at OnInit from GameClock; the day reset and sign-in checks use it, while
    /// the lucky and temporary-withdraw timers use DateTime.Now.
    /// </summary>
    public DateTime loginTime;
    public bool haveVideo;

    public void OnInit()
    {
        loginTime = GameClock.NowTime;
        // Load gives null when nothing is saved yet, so the first branch builds a fresh save and
        // the else branch only runs for an existing one.
        localData = SaveGame.Load<LocalData>(loaclKey);
        if (localData == null)
        {
            // A fresh save gets empty collections and DateTime.MinValue for its times, the value
            // the rest of the class reads as unset.
            localData = new LocalData();
            localData.records = new List<RecordsData>();
            localData.startLuckyTime = DateTime.MinValue;
            localData.temporaryWD = new Dictionary<float, DateTime>();
            localData.lastLoginTime = DateTime.MinValue;
            localData.haveNewWD = false;
            localData.luckyWithdrawTimes = 0;
        }
        else
        {
            // A lucky start time already in the past is set back to MinValue, the same not-running
            // value UpdateLucky writes.
            if (localData.startLuckyTime < DateTime.Now && localData.startLuckyTime != DateTime.MinValue)
            {
                localData.startLuckyTime = DateTime.MinValue;
            }

            DateTime lastLoginTime = localData.lastLoginTime;
            // The first login of a later day than the stored one resets the day's counts.
            if (loginTime.Date > lastLoginTime.Date)
            {
                // This goes through the DayHaveAnswer setter, which bumps the day stats only if a
                // threshold is 0; deleting the two keys makes their getters fall back to the
                // default 20.
                DayHaveAnswer = 0;
                localData.luckyWithdrawTimes = 0;
                PlayerPrefs.DeleteKey("SpellLuckTimes");
                PlayerPrefs.DeleteKey("WealthGodTimes");
            }

            // Expired temporary amounts are pruned here, before UpdateWDList below copies the
            // remaining ones into withdrawList.
            CheckTemporaryWD();
        }


        // With 14 or more sign-ins and none dated to this login's day, the count falls back to 8,
        // e.g. 15 becomes 8; this also runs for a fresh save.
        if (SiginTimes >= 14 && !IsDaySigin())
        {
            SiginTimes = 8;
        }

        // Written only after the day comparison above has seen the previous login, then saved at
        // once.
        localData.lastLoginTime = loginTime;
        SaveData();
        // UpdateAnswerConfig sorts by UserAge and GetDrawConfig picks by LuckyTimes, both read
        // from PlayerPrefs.
        UpdateAnswerConfig();
        GetDrawConfig();
        // Withdraw records and clears arriving through WeChatContral go into AddWDRecord and
        // ClearRecord, both of which save LocalData.
        WeChatContral.Instance.OnAddWithdraw += AddWDRecord;
        WeChatContral.Instance.OnClear += ClearRecord;
        withdrawList = new List<float>();
        UpdateWDList();


        globalConfig = ConfigMgr.Instance.mConfigData.Get<GlobalConfig>(1);
        // For a player whose NewReward is non-zero, isVedioing is cleared two seconds later and
        // UpdateUserValueTT runs.
        if (NewReward != 0)
        {
            Observable.Timer(TimeSpan.FromSeconds(2f)).Subscribe(_ => { isVedioing = false; });
            ConfigMgr.Instance.UpdateUserValueTT();
        }

        // SoundRecord 0, the default, leaves Bgm at 70 and any other value mutes it; MusicRecord
        // does the same for Music at 100.
        if (Instance.SoundRecord == 0)
        {
            AudioController.SetCategoryVolume("Bgm", 70);
        }
        else
        {
            AudioController.SetCategoryVolume("Bgm", 0);
        }

        if (Instance.MusicRecord == 0)
        {
            AudioController.SetCategoryVolume("Music", 100);
        }
        else
        {
            AudioController.SetCategoryVolume("Music", 0);
        }
    }

    /// <summary>
    /// Drops each temporary amount whose stored time plus luckyTime seconds has passed, e.g. stored
    /// at 12:00 with 600 seconds it is removed by any check from 12:10. Keys are collected first
    /// and removed in a second loop because a Dictionary cannot change while it is enumerated.
    /// </summary>
    public void CheckTemporaryWD()
    {
        List<float> WDList = new List<float>();
        foreach (float key in localData.temporaryWD.Keys)
        {
            if (localData.temporaryWD[key] + TimeSpan.FromSeconds(luckyTime) <= DateTime.Now)
            {
                WDList.Add(key);
            }
        }
        for (int i = 0; i < WDList.Count; i++)
        {
            localData.temporaryWD.Remove(WDList[i]);
        }
    }

    /// <summary>
    /// Rebuilds withdrawList from every WithdrawItemConfig rmb plus each temporary amount, so an
    /// amount present in both appears twice.
    /// </summary>
    public void UpdateWDList()
    {
        withdrawList.Clear();
        List<WithdrawItemConfig> configs = ConfigMgr.Instance.GetCongigLsit<WithdrawItemConfig>();
        for (int i = 0; i < configs.Count; i++)
        {
            withdrawList.Add(configs[i].rmb);
        }

        foreach (float key in localData.temporaryWD.Keys)
        {
            withdrawList.Add(key);
        }

        // Ascending order, e.g. 0.3, 1, 0.5 becomes 0.3, 0.5, 1.
        withdrawList.Sort(((x, y) => x.CompareTo(y)));
        // Setting false then true makes observers see a change even when the value was already
        // true, since a ReactiveProperty only notifies on change.
        WithdrawItemUpdate.Value = false;
        WithdrawItemUpdate.Value = true;
    }

    #region 数据

    /// <summary>
    /// 新用户现金奖励
    /// </summary>
    public int NewReward
    {
        // Every getter here reads PlayerPrefs on each call; this setter also clears isVedioing.
        get => PlayerPrefs.GetInt("NewReward", 0);
        set
        {
            PlayerPrefs.SetInt("NewReward", value);
            isVedioing = false;
        }
    }

    /// <summary>
    /// 新用户答题奖励
    /// </summary>
    public int NewResearch
    {
        get => PlayerPrefs.GetInt("NewResearch", 0);
        set => PlayerPrefs.SetInt("NewResearch", value);
    }


    /// <summary>
    /// 是否是第一次进入游戏
    /// </summary>
    public int FirstEnter
    {
        get => PlayerPrefs.GetInt("FirstEnter", 0);
        set => PlayerPrefs.SetInt("FirstEnter", value);
    }

    /// <summary>
    /// 累计答题满设定值天数
    /// </summary>
    public int TotalAnswerDays
    {
        get => PlayerPrefs.GetInt("TotalAnswerDays", 0);
        set => PlayerPrefs.SetInt("TotalAnswerDays", value);
    }

    /// <summary>
    /// 连续答题满设定值天数
    /// </summary>
    public int ContinuousAnswerDays
    {
        get => PlayerPrefs.GetInt("ContinuousAnswerDays", 0);
        set => PlayerPrefs.SetInt("ContinuousAnswerDays", value);
    }


    /// <summary>
    /// 年龄
    /// </summary>
    public int UserAge
    {
        // The default 3 is what UpdateAnswerConfig sorts against before an age is set.
        get => PlayerPrefs.GetInt("UserAge", 3);
        set => PlayerPrefs.SetInt("UserAge", value);
    }

    /// <summary>
    /// 性别
    /// </summary>
    public string UserGender
    {
        get => PlayerPrefs.GetString("UserGender", "男");
        set => PlayerPrefs.SetString("UserGender", value);
    }

    /// <summary>
    /// 钱,"0",UI界面显示,提交给服务器为rmb/10000
    /// </summary>
    public float RMB
    {
        // The setter mirrors the value into GameRmb; GetVideoReward compares RMB times 10000 with
        // HbMin.
        get => PlayerPrefs.GetFloat("RMB", 0);
        set
        {
            PlayerPrefs.SetFloat("RMB", value);
            GameRmb.Value = value;
        }
    }

    /// <summary>
    /// 连续答对题数 默认-1
    /// </summary>
    public int ContinuousRight
    {
        // Every set, even to the same value, first lowers LuckySurplus by one (clamped at 0), then
        // a value of 0 refills it to LuckyWard, e.g. LuckyWard 5, LuckySurplus 3, set 0 gives 2
        // and then 5. The reactive copy is updated last.
        get => PlayerPrefs.GetInt("ContinuousRight", -1);
        set
        {
            PlayerPrefs.SetInt("ContinuousRight", value);
            LuckySurplus--;
            if (value == 0)
            {
                LuckySurplus = LuckyWard;
            }

            ContinuousRightAnswer.Value = value;
        }
    }

    /// <summary>
    /// 第1总关
    /// </summary>
    public int HaveAnswer1
    {
        // Any set adds exactly one to AllHaveAnswer whatever value is given, so += 1 counts one
        // answer; IdiomAnswers below does the same.
        get => PlayerPrefs.GetInt("HaveAnswer1", 0);
        set
        {
            PlayerPrefs.SetInt("HaveAnswer1", value);
            AllHaveAnswer = AllHaveAnswer + 1;
        }
    }

    /// <summary>
    /// 第2总关
    /// </summary>
    public int IdiomAnswers
    {
        get => PlayerPrefs.GetInt("IdiomAnswers", 0);
        set
        {
            PlayerPrefs.SetInt("IdiomAnswers", value);
            AllHaveAnswer = AllHaveAnswer + 1;
        }
    }

    /// <summary>
    /// Answers given today, set back to 0 by OnInit on a new day. Reaching exactly addUpAnswer (80)
    /// adds one TotalAnswerDays and exactly continuousAnswer (100) adds one ContinuousAnswerDays;
    /// because the checks use ==, each fires once per day while the count climbs one at a time.
    /// </summary>
    public int DayHaveAnswer
    {
        get => PlayerPrefs.GetInt("DayHaveAnswer", 0);
        set
        {
            PlayerPrefs.SetInt("DayHaveAnswer", value);
            if (value == addUpAnswer)
            {
                TotalAnswerDays = TotalAnswerDays + 1;
            }

            if (value == continuousAnswer)
            {
                ContinuousAnswerDays = ContinuousAnswerDays + 1;
            }
        }
    }

    /// <summary>
    /// 总回答数量
    /// </summary>
    public int AllHaveAnswer
    {
        // Each set also raises DayHaveAnswer by one, so a single answer runs HaveAnswer1, then
        // AllHaveAnswer, then DayHaveAnswer and the day stats.
        get => PlayerPrefs.GetInt("AllHaveAnswer", 0);
        set
        {
            PlayerPrefs.SetInt("AllHaveAnswer", value);
            GameAnswer.Value = value;
            DayHaveAnswer = DayHaveAnswer + 1;
        }
    }

    /// <summary>
    /// 总回答正确数量
    /// </summary>
    public int AllRightAnswer
    {
        get => PlayerPrefs.GetInt("AllRightAnswer", 0);
        set
        {
            PlayerPrefs.SetInt("AllRightAnswer", value);
            AllRightAnswers.Value = value;
        }
    }

    /// <summary>
    /// 视频观看次数
    /// </summary>
    public int AllVideos
    {
        // Each set recomputes GetReturnCash, which never returns less than FakeLuckyPro, so the
        // first branch runs only when they are equal. E.g. reward 0.1 against FakeLuckyPro 0
        // resets it to 0; reward below 0.006 with FakeLuckyPro 0.006 returns 0.006 and raises it
        // to 0.009.
        get => PlayerPrefs.GetInt("AllVideos", 0);
        set
        {
            PlayerPrefs.SetInt("AllVideos", value);
            float returnCash = GetReturnCash();
            if (returnCash <= FakeLuckyPro)
            {
                FakeLuckyPro = FakeLuckyPro + 0.003f;
            }
            else if (returnCash > FakeLuckyPro)
            {
                FakeLuckyPro = 0;
            }
        }
    }

    /// <summary>
    /// 抽奖的次数
    /// </summary>
    public int LuckyTimes
    {
        get => PlayerPrefs.GetInt("LuckyTimes", 0);
        set => PlayerPrefs.SetInt("LuckyTimes", value);
    }

    /// <summary>
    /// 剩余抽奖机会
    /// </summary>
    public int LuckySurplus
    {
        // Zero or negative values are stored as 0.
        get => PlayerPrefs.GetInt("LuckySurplus", 0);
        set
        {
            if (value <= 0)
                value = 0;
            PlayerPrefs.SetInt("LuckySurplus", value);
        }
    }

    /// <summary>
    /// 抽奖机会上限
    /// </summary>
    public int LuckyWard
    {
        get => PlayerPrefs.GetInt("LuckyWard", 0);
        set => PlayerPrefs.SetInt("LuckyWard", value);
    }

    /// <summary>
    /// 计算10分钟倒计时的起始时间
    /// </summary>
    public string LimitClickDataTime
    {
        // Stored as a DateTime string; before any write the getter returns DateTime.MinValue as a
        // string.
        get => PlayerPrefs.GetString("LimitClickDataTime", DateTime.MinValue.ToString());
        set => PlayerPrefs.SetString("LimitClickDataTime", value);
    }

    /// <summary>
    /// 文字配音剩余次数
    /// </summary>
    public int SpellLuckTimes
    {
        // The default 20 comes back each new day, because OnInit deletes this key and
        // WealthGodTimes.
        get => PlayerPrefs.GetInt("SpellLuckTimes", 20);
        set => PlayerPrefs.SetInt("SpellLuckTimes", value);
    }

    /// <summary>
    /// 财神配音剩余次数 
    /// </summary>
    public int WealthGodTimes
    {
        get => PlayerPrefs.GetInt("WealthGodTimes", 20);
        set => PlayerPrefs.SetInt("WealthGodTimes", value);
    }

    /// <summary>
    /// 签到的次数
    /// </summary>
    public int SiginTimes
    {
        get => PlayerPrefs.GetInt("SiginTimes", 0);
        set => PlayerPrefs.SetInt("SiginTimes", value);
    }

    /// <summary>
    /// 记录签到的时间
    /// </summary>
    public string SiginDataTime
    {
        // Read back by IsDaySigin through Convert.ToDateTime, so it must be written in a form the
        // current culture parses.
        get => PlayerPrefs.GetString("SiginDataTime", DateTime.MinValue.ToString());
        set => PlayerPrefs.SetString("SiginDataTime", value);
    }

    /// <summary>
    /// 闯关赛配置状态
    /// </summary>
    public int HorseConfig
    {
        get => PlayerPrefs.GetInt("HorseConfig", 0);
        set => PlayerPrefs.SetInt("HorseConfig", value);
    }


    /// <summary>
    /// 是否震动开关
    /// </summary>
    public int VibratorRecord
    {
        get => PlayerPrefs.GetInt("VibratorRecord", 0);
        set => PlayerPrefs.SetInt("VibratorRecord", value);
    }

    /// <summary>
    /// 是否声音开关
    /// </summary>
    public int SoundRecord
    {
        get => PlayerPrefs.GetInt("SoundRecord", 0);
        set => PlayerPrefs.SetInt("SoundRecord", value);
    }

    /// <summary>
    /// 是否音乐开关
    /// </summary>
    public int MusicRecord
    {
        get => PlayerPrefs.GetInt("MusicRecord", 0);
        set => PlayerPrefs.SetInt("MusicRecord", value);
    }

    /// <summary>
    /// 虚假红包概率
    /// </summary>
    public float FakeLuckyPro
    {
        // Capped at 0.297 on write; nothing sets a lower bound.
        get => PlayerPrefs.GetFloat("FakeLuckyPro", 0f);
        set
        {
            if (value >= 0.297f)
            {
                value = 0.297f;
            }

            PlayerPrefs.SetFloat("FakeLuckyPro", value);
        }
    }

    #endregion


    /// <summary>
    /// 记录游戏内需要改变的属性的响应
    /// </summary>
    public ReactiveProperty<float> GameRmb = new ReactiveProperty<float>();

    /// <summary>
    /// Reactive mirrors for observers, written by the matching property setters and by the forced
    /// notifications in UpdateLucky and GetDrawConfig.
    /// </summary>
    public ReactiveProperty<int> GameAnswer = new ReactiveProperty<int>();
    public ReactiveProperty<int> ContinuousRightAnswer = new ReactiveProperty<int>();
    public ReactiveProperty<int> AllRightAnswers = new ReactiveProperty<int>();
    public ReactiveProperty<bool> WithdrawItemUpdate = new ReactiveProperty<bool>();
    public ReactiveProperty<bool> NeedShowRed = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> NeedShowPig = new ReactiveProperty<bool>(false);


    /// <summary>
    /// 红包倒计时
    /// </summary>
    public int luckyTime = 600;
    public int limitTime = 600;

    //数据判定
    public int addUpDay = 5;
    /// <summary>
    /// Thresholds compared with DayHaveAnswer in its setter.
    /// </summary>
    public int addUpAnswer = 80;
    public int continuousDay = 60;
    public int continuousAnswer = 100;
    public int newAnswer = 10;

    /// <summary>
    /// Starts true and is cleared by the NewReward setter or the two-second timer in OnInit.
    /// </summary>
    public bool isVedioing = true;
    public bool isWatchVideo = true;

    /// <summary>
    /// Used by GetAnswerConfig once the question bank has been run through.
    /// </summary>
    private Random random = new Random();


    #region 幸运抽奖

    /// <summary>
    /// Counts one finished draw: LuckyTimes rises before GetDrawConfig, so the next tier is chosen;
    /// the lucky timer is reset and LocalData saved.
    /// </summary>
    public void UpdateLucky(bool i = true)
    {
        LuckyTimes++;
        isCanLucky = false;
        GetDrawConfig();
        localData.startLuckyTime = DateTime.MinValue;
        SaveData();
        //发送通知,按钮可用显示概率
        ContinuousRightAnswer.Value = 0;
        ContinuousRightAnswer.Value = ContinuousRight;
    }

    #endregion

    /// <summary>
    /// 抽奖配置
    /// </summary>
    public void GetDrawConfig()
    {
        Debug.Log("更新抽奖配置");
        // Takes the DrawConfig at index LuckyTimes, or the last row once LuckyTimes passes the
        // end, e.g. three rows and LuckyTimes 5 gives configs[2].
        List<DrawConfig> configs = ConfigMgr.Instance.GetCongigLsit<DrawConfig>();

        if (LuckyTimes < configs.Count)
        {
            currDrawConfig = configs[LuckyTimes];
        }
        else
        {
            currDrawConfig = configs[configs.Count - 1];
        }

        // Only when no chances remain are LuckySurplus and LuckyWard refilled from the tier's
        // Level; a Level of 0 or less leaves both at 0.
        if (LuckySurplus == 0)
        {
            LuckySurplus = currDrawConfig.Level;
            LuckyWard = LuckySurplus;
            // Writing one less and then the real count forces an AllRightAnswers notification.
            AllRightAnswers.Value = AllHaveAnswer - 1;
            AllRightAnswers.Value = AllHaveAnswer;
        }
    }

    /// <summary>
    /// 题库随机
    /// </summary>
    public void UpdateAnswerConfig()
    {
        // Reorders the bank in place: ids up to 50 stay first in their original order, and the
        // rest sort by how far their age is from UserAge, e.g. with UserAge 3 an age-3 question
        // comes before age 2 or 4. List.Sort is not stable, so equal distances may swap.
        if (answerConfigs == null)
        {
            answerConfigs = ConfigMgr.Instance.GetCongigLsit<AnswerConfig>();
        }

        List<AnswerConfig> newAnswer = answerConfigs.FindAll(x => x.id <= 50);
        answerConfigs.RemoveAll(x => x.id <= 50);
        answerConfigs.Sort((x, y) => Mathf.Abs(x.age - UserAge).CompareTo(Mathf.Abs(y.age - UserAge)));
        // Inserting at i puts the ids up to 50 back at the front in the order FindAll returned
        // them.
        for (int i = 0; i < newAnswer.Count; i++)
        {
            answerConfigs.Insert(i, newAnswer[i]);
        }
    }

    public AnswerConfig GetAnswerConfig()
    {
        // HaveAnswer1 counts answered questions, so with n answered it returns item n-1; once n
        // passes the bank size it picks a random one, e.g. 200 items and n 201.
        if (answerConfigs.Count >= HaveAnswer1)
        {
            return answerConfigs[HaveAnswer1 - 1];
        }
        else
        {
            return answerConfigs[random.Next(answerConfigs.Count)];
        }
    }

    /// <summary>
    /// 获得视频奖励的红包金额 rmb/10000
    /// </summary>
    /// <returns></returns>
    public float GetVideoReward()
    {
        // Picks three rows, each by scanning from the end for the last row whose threshold is met:
        // ecpm against ECPMConfig.ecpm (row index), AllVideos against allVideos and RMB times
        // 10000 against HbMin (both id minus one). If nothing matches, index 0 is used.
        if (eCPMConfigs == null)
        {
            InitConfig();
        }

        float ecpm = ConfigMgr.Instance.ecpm;
        //获得ecpm系数与常数
        int ecpmID = 0;
        //查看视频递减
        int videoID = 0;
        //版本提现进度递减
        int withDrawID = 0;
        for (int i = eCPMConfigs.Count - 1; i >= 0; i--)
        {
            if (ecpm >= eCPMConfigs[i].ecpm)
            {
                ecpmID = i;
                break;
            }
        }

        for (int i = videoDampings.Count - 1; i >= 0; i--)
        {
            if (AllVideos >= videoDampings[i].allVideos)
            {
                videoID = videoDampings[i].id - 1;
                break;
            }
        }

        for (int i = withDrawDampings.Count - 1; i >= 0; i--)
        {
            if ((RMB * 10000) >= withDrawDampings[i].HbMin)
            {
                withDrawID = withDrawDampings[i].id - 1;
                break;
            }
        }

        Debug.Log($"ecpm:{ecpm},奖励系数:{eCPMConfigs[ecpmID].coefficient},常数:{eCPMConfigs[ecpmID].constant}," +
            $"视频系数:{videoDampings[videoID].coefficient},红包卷系数:{withDrawDampings[withDrawID].GetNum}");
        // E.g. ecpm 100, coefficient 0.5, constant 0.5, video coefficient 0.8, GetNum 1: 100 * 1 *
        // 0.8 * 1 / 10000 = 0.008.
        float money = (ecpm * (eCPMConfigs[ecpmID].coefficient + eCPMConfigs[ecpmID].constant) *
                       videoDampings[videoID].coefficient * withDrawDampings[withDrawID].GetNum) / 10000;
        return money;
    }

    /// <summary>
    /// 初始化ECPM
    /// </summary>
    private void InitConfig()
    {
        // Fills all four lists at once; GetVideoReward and GetReturnCash call it while eCPMConfigs
        // is null.
        eCPMConfigs = ConfigMgr.Instance.GetCongigLsit<ECPMConfig>();
        videoDampings = ConfigMgr.Instance.GetCongigLsit<VideoDampingConfig>();
        withDrawDampings = ConfigMgr.Instance.GetCongigLsit<WithDrawDampingConfig>();
        rewardConfigs = ConfigMgr.Instance.GetCongigLsit<RewardConfig>();
    }

    /// <summary>
    /// 获取返回给平台现金
    /// </summary>
    public float GetReturnCash()
    {
        if (eCPMConfigs == null)
        {
            InitConfig();
        }

        float ecpm = ConfigMgr.Instance.ecpm;
        float ltv = ConfigMgr.Instance.ltv;
        float pro = 0;
        // An ecpm below the first row's EcpmMax takes the first row; otherwise the last row whose
        // EcpmMax is at or below ecpm is used.
        if (ecpm < rewardConfigs[0].EcpmMax)
        {
            pro = rewardConfigs[0].CashReward;
        }
        else
        {
            for (int i = rewardConfigs.Count - 1; i >= 0; i--)
            {
                if (ecpm >= rewardConfigs[i].EcpmMax)
                {
                    pro = rewardConfigs[i].CashReward;
                    break;
                }
            }
        }

        // E.g. ltv 2, pro 0.3, withdrawRmb 0.5 gives 0.1; results below FakeLuckyPro are raised to
        // it.
        float reward = ltv * pro - localData.withdrawRmb;
        Debug.Log("reward:" + reward + ",ltv:" + ltv + ",pro:" + pro);
        if (reward < FakeLuckyPro)
        {
            return FakeLuckyPro;
        }
        else
        {
            return reward;
        }
    }

    /// <summary>
    /// 获取重复提现对应缓存的key
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    public string GetRepetitionKey(float r)
    {
        // Finds the row whose rmb equals r exactly as a float and returns its key at index
        // luckyWithdrawTimes, the count OnLuckyWD raises; with no matching row it logs a warning
        // and returns an empty string.
        if (repetitionWDConfigs == null)
        {
            repetitionWDConfigs = ConfigMgr.Instance.GetCongigLsit<RepetitionWDConfig>();
        }

        RepetitionWDConfig config = repetitionWDConfigs.Find(x => x.rmb == r);
        if (config != null)
        {
            return config.key[localData.luckyWithdrawTimes];
        }

        Debug.LogWarning("未找到对应金额配置key!");
        return "";
    }


    #region 提现逻辑

    /// <summary>
    /// 幸运红包提现
    /// </summary>
    /// <param name="rmb"></param>
    public void OnLuckyWD(string key, float rmb, int state = 1)
    {
        Debug.Log("OnLuckyWD");
        // Raised before the record is added, so the next GetRepetitionKey uses the next key;
        // OnInit sets it back to 0 on a new day.
        localData.luckyWithdrawTimes++;
        AddWDRecord(key, DateTime.Now.ToString(), rmb, state);
    }

    /// <summary>
    /// 第一次提现完成
    /// </summary>
    /// <param name="rmb"></param>
    public void OnNewWD(string key, float rmb, int state = 1)
    {
        // Set before AddWDRecord, whose SaveData stores it; a duplicate record still leaves the
        // flag set in memory.
        localData.haveNewWD = true;
        AddWDRecord(key, DateTime.Now.ToString(), rmb, state);
    }

    /// <summary>
    /// 添加提现记录
    /// </summary>
    /// <param name="state">0 进度条未满,1已经到账，2微信金额不足，3普通微信错误，4用户取消授予权限</param>
    /// <param name="rmb"></param>
    public void AddWDRecord(string key, string time, float rmb, int state = 1)
    {
        // Contains uses RecordsData's equality, and a duplicate changes nothing. Every new record
        // raises withdrawTimes and withdrawRmb whatever its state, and a larger withdrawRmb lowers
        // later GetReturnCash results.
        RecordsData record = new RecordsData(key, time, rmb, state);
        if (localData.records.Contains(record))
        {
            return;
        }

        localData.records.Add(record);
        localData.withdrawTimes++;
        localData.withdrawRmb += rmb;
        SaveData();
    }

    public void ClearRecord()
    {
        // Only the list is emptied; withdrawTimes and withdrawRmb keep their totals.
        localData.records.Clear();
        SaveData();
    }

    #endregion

    /// <summary>
    /// 添加临时提现
    /// </summary>
    /// <param name="ed"></param>
    public void AddTemporary(float ed)
    {
        // An amount already present gets its time refreshed, which restarts its luckyTime window;
        // then the list is rebuilt.
        if (localData.temporaryWD.Keys.Contains(ed))
        {
            localData.temporaryWD[ed] = DateTime.Now;
        }
        else
        {
            localData.temporaryWD.Add(ed, DateTime.Now);
        }

        UpdateWDList();
    }

    public void SaveData()
    {
        // Writes LocalData only; the PlayerPrefs-backed properties are stored separately.
        SaveGame.Save(loaclKey, localData);
    }

    public bool IsDaySigin()
    {
        // Compares the calendar day of loginTime with the stored sign-in time; the MinValue
        // default never matches a real login, and a string the culture cannot parse makes
        // Convert.ToDateTime throw.
        return IsOneDay(this.loginTime, Convert.ToDateTime(SiginDataTime));
    }

    public bool IsOneDay(DateTime day1, DateTime day2)
    {
        // Same result as comparing the two Date parts: time of day is ignored.
        return day1.Year == day2.Year && day1.Month == day2.Month && day1.Day == day2.Day;
    }


    #region 存储
    /// <summary>
    /// Serialized as a whole by SaveGame under loaclKey, so new fields are added to the saved data.
    /// </summary>
    public class LocalData
    {
        /// <summary>
        /// 上次登录的时间
        /// </summary>
        public DateTime lastLoginTime;
        /// <summary>
        /// 是否有新的提现
        /// </summary>
        public bool haveNewWD;
        /// <summary>
        /// 累计提现金额
        /// </summary>
        public float withdrawRmb;
        /// <summary>
        /// 累计提现次数
        /// </summary>
        public float withdrawTimes;
        /// <summary>
        /// 幸运红包累计提现次数
        /// </summary>
        public int luckyWithdrawTimes;


        /// <summary>
        /// 提现列表
        /// </summary>
        public List<RecordsData> records;

        /// <summary>
        /// MinValue means no lucky countdown is running; OnInit clears a past value and UpdateLucky
        /// resets it.
        /// </summary>
        public DateTime startLuckyTime;

        /// <summary>
        /// 全额提现缓存
        /// </summary>
        public Dictionary<float, DateTime> temporaryWD;
    }
    #endregion
}

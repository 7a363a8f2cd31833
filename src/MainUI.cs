/*
 * Drives the main quiz screen. It shows a two-choice question, shuffles which button holds the
 * right answer, colours the pressed button by result and, outside the newcomer guide, passes the
 * choice to GameManager. Start wires every button and toggle and subscribes to reactive values in
 * GameData, PiggyBankData and WeChatContral, so labels such as level, streak, balance, piggy
 * deposit and head image refresh on their own. AddTo(this) ends each of these subscriptions with
 * this object. SetLottery recomputes the lottery panel whenever the streak changes, and a timed
 * limit-reward button cycles between CheckLimitTime and Waiting. First-time players get a fixed
 * guide question instead of one from GameManager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using EasyExcelGenerated;
using DG.Tweening;

public class MainUI : UIBase {
    public Text txtProblem;
    public Text txtLevel;
    public Text txtRight;
    public Text txtContinuousRight;
    public Text txtPro;
    public Text txtRmb;
    public Text txtMoreWD;
    public Text limitWDText;
    public Text txtLotteryRight;
    public Text txtPig;

    public Button btnLeft;
    public Button btnRight;
    public Button btnWD;
    public Button btnLimit;
    public Button btnPig;
    public Button btnLottery;
    public Button btnLucky;
    public Button btnGod;
    public Button btnSetting;

    public Image imgPro;
    public Image imgHint;
    public Image Mask;
    public Image imgHead;
    public Toggle tglBarrage;
    public Toggle tglGM;
    public BubbleRed paopao;
    public BubbleRed paopao2;
    public HorseRun horseRun;
    public RectTransform top;

    /// <summary>
    /// These hold the answer texts on the left and right buttons and the correct one. ShowProblem
    /// sets all three, and the click handlers compare the pressed text against correct.
    /// </summary>
    string left;
    string right;
    string correct;
    /// <summary>
    /// This is the running lottery countdown, kept so SetLottery can stop it before starting
    /// another.
    /// </summary>
    Coroutine ie;
    Color color1;
    bool isCanGetLimit;

    /// <summary>
    /// This is the limit-reward countdown tween, killed by Waiting and OnDestroy.
    /// </summary>
    Tweener twen;
    float lasthave;

    public override void Awake() {
        base.Awake();
        // FirstEnter 1 marks the first load, and moving it to 2 keeps the event from being
        // reported again.
        if(GameData.Instance.FirstEnter == 1) {
            UmengDisMgr.Instance.CountOnPeoples("FirstEnterLoadingsuccess", null);
            GameData.Instance.FirstEnter = 2;
        }
    }

    private void Start() {
        color1=limitWDText.color;
        btnLeft.onClick.AddListener(OnLeft);
        btnRight.onClick.AddListener(OnRight);
        btnWD.onClick.AddListener(OnWD);
        btnLottery.onClick.AddListener(OnLottery);
        btnLimit.onClick.AddListener(OnLimitReward);
        btnPig.onClick.AddListener(OnPig);
        btnLucky.onClick.AddListener(OnLucky);
        btnGod.onClick.AddListener(OnGod);
        btnSetting.onClick.AddListener(OnSetting);
        tglBarrage.onValueChanged.AddListener(OnChangeV);
        tglGM.onValueChanged.AddListener(OnGm);
        txtRmb.text = string.Format("{0}元", GameData.Instance.RMB.ToString("f2"));
        // Baseline for the animated balance. The tween in the GameRmb handler counts up from here
        // and moves it to the target when it completes; a balance shown without a video moves it
        // at once.
        lasthave=GameData.Instance.RMB;
        GameManager.instance.ShowProblem1.Subscribe(ShowProblem).AddTo(this);
        GameData.Instance.GameAnswer.Subscribe(l => {
            txtLevel.text = $"第{l}题";
            // A level of zero or less clears the label instead of showing question 0.
            if(l <= 0) {
                txtLevel.text = "";
            }
        }).AddTo(this);
        GameData.Instance.ContinuousRightAnswer.Subscribe(l =>
        {
            // A negative streak is shown as 0. Every change also redraws the lottery panel, since
            // its progress follows the answers.
            if(l < 0) {
                l = 0;
            }
            txtContinuousRight.text = $"连对x<color=#ffe970><size=41>{l}</size></color>";
            SetLottery();
        }).AddTo(this);
        GameData.Instance.AllRightAnswers.Subscribe(l =>
        {
        }).AddTo(this);
        GameData.Instance.GameRmb.Subscribe(r =>
        {
            // Non-positive balances are ignored, so the label and lasthave keep their old values.
            if(r <= 0) {
                return;
            }
            // With no pending video reward, the label jumps straight to the new balance.
            if(!GameData.Instance.haveVideo) {
                txtRmb.text = $"{r.ToString("f2")}元";
                lasthave = r;
            }
            else {
                // After a video reward, the code waits 1.5 s and then counts up from lasthave to r
                // over 1 s. For example, 2.50 to 2.80 passes through the values in between, each
                // shown in f2 format.
                Observable.Timer(TimeSpan.FromSeconds(1.5)).Subscribe(_ =>
                {
                    float have=lasthave;
                    DOTween.To(() => have, (x) => have = x, r, 1).OnUpdate(() =>
                    {
                        txtRmb.text = $"{have.ToString("f2")}元";
                    }).OnComplete(() => {
                        lasthave = r;
                    });
                        });
                        
                // The flag is cleared at once, before the timer fires, so only this one change is
                // animated.
                GameData.Instance.haveVideo = false;
            }
        }).AddTo(this);
        PiggyBankData.Instance.PigRedIconUpdate.Subscribe(p =>
        {
            txtPig.text = PiggyBankData.Instance.pigData.deposit.ToString();
        }).AddTo(this);

        WeChatContral.Instance.UserUrl_sprite.Subscribe(s => {
            imgHead.sprite = s;
        }).AddTo(this);
        txtPig.text = PiggyBankData.Instance.pigData.deposit.ToString();
        SetLottery();

        CheckLimitTime();

        GameData.Instance.NeedShowPig.Subscribe(b =>
        {
            if(b) {
                GameManager.instance.ShowPigAnim(10, Vector3.zero, btnPig.transform.position);
            }
        }).AddTo(this);
        GameData.Instance.NeedShowRed.Subscribe(b =>
        {
            if(b) {
                GameManager.instance.ShowRedAnim(10, Vector3.zero, btnWD.transform.position);
            }
        }).AddTo(this);



        // The opposite value is set first because a Toggle raises onValueChanged only on a change,
        // so this order makes sure it fires. OnChangeV then starts or stops the horse and writes
        // HorseConfig back to match.
        if(GameData.Instance.HorseConfig == 0) {
            tglBarrage.isOn = false;
            tglBarrage.isOn = true;
        }
        else {
            tglBarrage.isOn = true;
            tglBarrage.isOn = false;
        }
        // NewReward 0 is the newcomer path. The mask blocks input while a fixed question is shown,
        // and after 1.25 s the guide popup opens. Closing it points a finger at the right button,
        // which holds 365天, and lifts the mask.
        if(GameData.Instance.NewReward == 0) {
            Mask.gameObject.SetActive(true);
            ShowNewQuastion();
            Observable.Timer(TimeSpan.FromSeconds(1.25)).Subscribe(_ =>
            {
                UIManager.Instance.ShowPopUp<NewGuide1UI>().OnShow(() =>
                {
                    GameManager.instance.ShowFinger(btnRight.GetComponent<RectTransform>());
                    Mask.gameObject.SetActive(false);
                    UmengDisMgr.Instance.CountOnPeoples("newer_guide", "引导点击第一题答案");
                });
            });
        }
        else {
            // Returning players see the question count. They then get the research survey if it is
            // not done, otherwise the sign-in popup if today's sign-in is missing.
            txtLevel.text = $"第{GameData.Instance.AllHaveAnswer}题";
            if(GameData.Instance.NewResearch == 0) {
                UIManager.Instance.ShowPopUp<UserResearchUI>();
            }
            else {
                if(!GameData.Instance.IsDaySigin()) {
                    UIManager.Instance.ShowPopUp<SiginUI>();
                }
            }
        }


        // On long screens, after 1.5 s the Animator is switched off so it no longer drives the
        // layout, and the top bar moves down 60 units.
        if(GameManager.instance.isLongPhone) {
            Observable.Timer(TimeSpan.FromSeconds(1.5)).Subscribe(_ =>
            {
                transform.GetComponent<Animator>().enabled =false;
                top.localPosition += new Vector3(0, -60, 0);
            });
        }
    }
    /// <summary>
    /// The GM toggle shows the GM popup when switched on and hides it when switched off.
    /// </summary>
    void OnGm(bool arg0) {
        if(arg0) {
            UIManager.Instance.ShowPopUp<GMUI>();
        }
        else {
            UIManager.Instance.Hide<GMUI>();
        }
    }

    void OnSetting() {
        UIManager.Instance.ShowPopUp<SettingUI>();
    }

    /// <summary>
    /// This cycles the hint image: hidden for 5 s, shown for 10 s, then it calls itself again, so
    /// one cycle lasts 15 s. Each timer is tied to this object's lifetime.
    /// </summary>
    void ShowChatHint() {
        Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(__ =>
        {
            imgHint.gameObject.SetActive(true);
            Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_ =>
            {
                imgHint.gameObject.SetActive(false);
                ShowChatHint();
            }).AddTo(this);
        }).AddTo(this);
    }

    /// <summary>
    /// HorseConfig stores 0 for on and 1 for off, the values Start reads back.
    /// </summary>
    void OnChangeV(bool arg0) {
        if(arg0) {
            horseRun.StartHorse();
            GameData.Instance.HorseConfig = 0;
        }
        else {
            horseRun.StopHorse();
            GameData.Instance.HorseConfig=1;
        }
    }

    void OnGod() {
        UIManager.Instance.ShowPopUp<WealthGodUI>();
    }
    void OnLucky() {
        UIManager.Instance.ShowPopUp<SpellLuckUI>();
        UmengDisMgr.Instance.CountOnNumber("psq_icon",null);
    }
    void OnChatRoom() {
        UIManager.Instance.ShowPopUp<ChatRoomUI>();
    }

    void OnPig() {
        UIManager.Instance.ShowPopUp<PiggyBankUI>();
    }

    public void OnLimitReward() {
        UIManager.Instance.ShowPopUp<LimitRedUI>().Open(this);
    }

    /// <summary>
    /// This redraws the lottery progress. count is the number of right answers needed and old is
    /// the number reached. For example, LuckyWard 10 with LuckySurplus 3 gives 7/10 and a 0.7 fill.
    /// </summary>
    void SetLottery() {
        int count=GameData.Instance.LuckyWard;
        int old = count-GameData.Instance.LuckySurplus;
        txtRight.text = $"答对:{GameData.Instance.AllRightAnswer}";
        // Only one countdown may run at a time, since each writes to the same label.
        if(ie != null)
            StopCoroutine(ie);
        // When the target is reached, the deadline is stored only on the first pass, while
        // isCanLucky is still false. Later calls resume the same countdown instead of restarting
        // it.
        if(old >= count) {
            if(!GameData.Instance.isCanLucky) {
                GameData.Instance.isCanLucky = true;
                GameData.Instance.localData.startLuckyTime = DateTime.Now + TimeSpan.FromSeconds(GameData.Instance.luckyTime);
            }
            float currentTime = (float)(GameData.Instance.localData.startLuckyTime - DateTime.Now).TotalSeconds;
            // When time runs out, UpdateLucky(false) is called and SetLottery runs again to redraw
            // from the updated values.
            ie = StartCoroutine(LuckyCountDown(currentTime, txtLotteryRight, () =>
             {
                 GameData.Instance.UpdateLucky(false);
                 SetLottery();
             }));
            txtPro.text = $"{count}/{count}";
            btnLottery.transform.Find("Image").GetComponent<Image>().gameObject.SetActive(true);
            // This event is sent on every call made while the lottery is available, not just the
            // first.
            UmengDisMgr.Instance.CountOnPeoples("cjtx_cj_arrive",GameData.Instance.LuckyTimes.ToString());
        }
        else {
            txtLotteryRight.text = $"继续答对<color=red>{GameData.Instance.LuckySurplus}</color>道题可<color=red>抽奖</color>！";
            txtPro.text = $"{old}/{count}";
            btnLottery.transform.Find("Image").GetComponent<Image>().gameObject.SetActive(false);
        }
        imgPro.fillAmount = (float)old/(float)count;
    }

    /// <summary>
    /// This shows the remaining time as mm:ss once per second, so 125 s gives 02:05. The loop
    /// includes 0, so 00:00 appears before cb runs, and a negative start calls cb at once.
    /// </summary>
    IEnumerator LuckyCountDown(float time, Text txt, Action cb) {
        while(time >= 0) {
            txt.text = $"本次抽奖时间剩余<color=red>{((int)time)/60:D2}:{((int)time) % 60:D2}</color>";
            yield return new WaitForSeconds(1);
            time--;
        }
        cb();
    }
    /// <summary>
    /// The int tweens linearly from limitTime to 0 over limitTime seconds, dropping about one per
    /// second, and the label shows it as mm:ss (90 gives 01:30). Finishing calls Waiting.
    /// </summary>
    public void CheckLimitTime() {
        GameData.Instance.LimitClickDataTime = DateTime.Now.ToString();
        btnLimit.gameObject.SetActive(true);
        int time=GameData.Instance.limitTime;
        twen=DOTween.To(()=>time,(x)=>time=x,0,time).SetEase(Ease.Linear).OnUpdate(()=>
        {
            limitWDText.text=string.Format("{0:D2}:{1:D2}",time/60,time%60);
        }).OnComplete(()=>{
            Waiting();
        });
    }
    /// <summary>
    /// A countdown still playing is killed so it cannot update or complete again. The button is
    /// then hidden, and a new countdown starts 180 s later.
    /// </summary>
    public void Waiting(){
        if(twen!=null&&twen.IsPlaying()) 
        twen.Kill();
        btnLimit.gameObject.SetActive(false);
        Observable.Timer(TimeSpan.FromSeconds(180)).Subscribe(_ =>
        {
            CheckLimitTime();
        }).AddTo(this);
    }
    /// <summary>
    /// The tween is stopped so it no longer writes to this screen's label after destruction.
    /// </summary>
    private void OnDestroy() {
        if(twen != null)
            twen.Kill();
    }
    void OnLottery() {
        UIManager.Instance.ShowPopUp<LuckyUI>();
    }
    void OnWD() {
        UIManager.Instance.ShowPopUp<WithdrawUI>();
    }

    /// <summary>
    /// In the newcomer path, the right button opens the settlement popup instead of answering.
    /// </summary>
    private void OnRight() {
        if(GameData.Instance.NewReward == 0) {
            UIManager.Instance.ShowPopUp<SettlementUI>().OnNew();
        }
        else {
            GameManager.instance.OnAnswer(right);
            // A wrong pick turns red and is locked, while a right pick turns green.
            if(right != correct) {
                btnRight.GetComponent<Image>().color = Color.red;
                btnRight.interactable = false;
            }
            else {
                btnRight.GetComponent<Image>().color = Color.green;
            }
        }
    }
    private System.Random random = new System.Random();
    private void OnLeft() {
        GameManager.instance.OnAnswer(left);
        if(left != correct) {
            btnLeft.GetComponent<Image>().color = Color.red;
            btnLeft.interactable = false;
        }
        else {
            btnLeft.GetComponent<Image>().color = Color.green;
        }
    }

    void ShowNewQuastion() {
        txtProblem.text = "一年共有多少天?";
        btnLeft.GetComponentInChildren<Text>().text = "100天";
        btnRight.GetComponentInChildren<Text>().text = "365天";
    }
    /// <summary>
    /// Null configs are ignored. random.Next(2) returns 0 or 1, so the right answer lands on either
    /// side with equal odds, and the other text goes to the right button.
    /// </summary>
    private void ShowProblem(AnswerConfig config) {
        if(config == null) {
            return;
        }
        txtProblem.text = config.subject;
        correct = config.right;
        string[] tempA = { config.right, config.wrong };
        var id = random.Next(2);
        left = tempA[id];
        right = tempA[0] == left ? tempA[1] : tempA[0];
        btnLeft.GetComponentInChildren<Text>().text = left;
        btnRight.GetComponentInChildren<Text>().text = right;
        btnLeft.GetComponent<Image>().color = Color.white;
        btnRight.GetComponent<Image>().color = Color.white;
        // Both buttons stay locked until SetClick re-enables them 1 s later, which also clears a
        // lock left by a wrong answer.
        btnLeft.interactable = false;
        btnRight.interactable = false;
        
        StartCoroutine(SetClick());

        paopao.gameObject.SetActive(true);
        paopao2.gameObject.SetActive(true);
        CheckHint();
    }
    IEnumerator SetClick() {
        yield return new WaitForSeconds(1);
        btnLeft.interactable = true;
        btnRight.interactable = true;
    }
    /// <summary>
    /// needWithdraw is what remains to reach 300. A balance of 120.4 gives 179.6, shown as 180, and
    /// at 300 or more the text is left unchanged.
    /// </summary>
    private void CheckHint() {
        float needWithdraw = 300 - GameData.Instance.RMB;
        if(needWithdraw > 0) {
            txtMoreWD.text = $"再赚{needWithdraw.ToString("f0")}元\n提现300元";
        }
        
        // The withdraw red dot shows once right answers pass newAnswer and haveNewWD is false. The
        // second guide pops up only at exactly newAnswer + 1, the first count past the threshold.
        if(!GameData.Instance.localData.haveNewWD && GameData.Instance.AllRightAnswer >GameData.Instance.newAnswer) {
            btnWD.transform.Find("Image").gameObject.SetActive(true);
            if(GameData.Instance.AllRightAnswer == GameData.Instance.newAnswer + 1) {
                UIManager.Instance.ShowPopUp<NewGuide2UI>();
            }
            return;
        }
        else {
            btnWD.transform.Find("Image").gameObject.SetActive(false);
        }
    }
}

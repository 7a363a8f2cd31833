/*
 * Runs the question loop from a persistent MonoBehaviour singleton. Awake keeps the first instance
 * across scenes and starts ConfigMgr; Start shows the loading popup, plays music and waits for
 * GameClock.ServerDataSuccess before initializing WeChatContral, GameData and PiggyBankData. A
 * question is published through ShowProblem1 and spoken again every ten seconds by a looping tween
 * until OnAnswer opens the settlement popup; OnNext then writes the result into GameData and sends
 * the next question. The remaining methods open TopUI or UIGuidePanel once and reuse them for
 * text, reward-flight animations and guide highlights.
 */
using System;
using Crosstales.RTVoice;
using DG.Tweening;
using Tool.Utils.Time.GameClock2;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public LiveSpeaker speaker;
    [HideInInspector] public ReactiveProperty<EasyExcelGenerated.AnswerConfig> ShowProblem1 =
        new ReactiveProperty<EasyExcelGenerated.AnswerConfig>();
    
    
    private bool isRight = true;
    public Sprite dfHead;

    private TopUI topUI;
    private UIGuidePanel guide;

    //判断手机是否是刘海屏
    [HideInInspector]
    public bool isLongPhone = false;

    DG.Tweening.Tween twen;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate is destroyed and goes no further.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        // Runs in Awake, before Start subscribes, so config lists exist when GameData.OnInit later
        // reads them.
        ConfigMgr.Instance.Init();

        //刘海屏
        if ((Screen.height / (float) Screen.width) >= 2)
        {
            isLongPhone = true;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        UIManager.Instance.ShowPopUp<LoadingUI>();
        AudioController.Play("bgm1");
        //数据请求完成之后初始化数据
        GameClock.ServerDataSuccess.Subscribe(a =>
        {
            if (a)
            {
                WeChatContral.Instance.mInit();
                GameData.Instance.OnInit();
                PiggyBankData.Instance.InitData();
            }
        });

        // While NewReward or NewResearch is still 0 no question is scheduled; otherwise the first
        // comes after two seconds.
        if (GameData.Instance.NewReward == 0)
        {
            return;
        }

        if (GameData.Instance.NewResearch == 0)
        {
            return;
        }

        Observable.Timer(TimeSpan.FromSeconds(2f)).Subscribe(_ => { SendProblm1(); });
    }

    #region 游戏玩法1

    /// <summary>
    /// 1关，发问题
    /// </summary>
    private void SendProblm1()
    {
        // GameData picks the question from HaveAnswer1; any running repeat tween is killed before
        // a new one starts.
        ShowProblem1.Value = GameData.Instance.GetAnswerConfig();
        speaker.Speak(ShowProblem1.Value.subject);
        if (twen != null && twen.IsPlaying())
        {
            twen.Kill();
        }

        int inv = 0;
        // The tween serves only as a timer: each 10-second loop speaks the subject again, with no
        // end.
        twen = DOTween.To(() => inv, x =>
        {
            inv = x;
        }, 4, 10).OnStepComplete(() => { speaker.Speak(ShowProblem1.Value.subject); }).SetLoops(-1);
        // The number is AllHaveAnswer plus one, since the count only rises in OnNext.
        UmengDisMgr.Instance.CountOnNumber("level_start", $"第{GameData.Instance.AllHaveAnswer + 1}题,题目Key{ShowProblem1.Value.id}");
    }


    /// <summary>
    /// 问题一的回答
    /// </summary>
    public void OnAnswer(string a)
    {
        // An answer matching neither right nor wrong opens no popup, but speech and the repeat
        // tween are still stopped.
        if (a == ShowProblem1.Value.right)
        {
            OnRight();
            
            UmengDisMgr.Instance.CountOnNumber("level_win", $"第{GameData.Instance.AllHaveAnswer + 1}题,题目Key{ShowProblem1.Value.id}");
        }

        if (a == ShowProblem1.Value.wrong)
        {
            OnWrong();
            UmengDisMgr.Instance.CountOnNumber("level_fail", $"第{GameData.Instance.AllHaveAnswer + 1}题,题目Key{ShowProblem1.Value.id}");
        }
        speaker.Silence();
        if (twen != null && twen.IsPlaying())
        {
            twen.Kill();
        }
    }

    /// <summary>
    /// 回答错误
    /// </summary>
    private void OnWrong()
    {
        isRight = false;
        UIManager.Instance.ShowPopUp<SettlementUI>().OnOpen(false);
    }

    /// <summary>
    /// 回答正确
    /// </summary>
    private void OnRight()
    {
        isRight = true;
        UIManager.Instance.ShowPopUp<SettlementUI>().OnOpen(true);
    }

    /// <summary>
    /// 下一题
    /// </summary>
    public void OnNext()
    {
        if (isRight)
        {
            // ContinuousRight and AllRightAnswer setters update the lucky chances and reactive
            // values; a wrong answer sets 0, which refills LuckySurplus.
            GameData.Instance.ContinuousRight += 1;
            GameData.Instance.AllRightAnswer += 1;
        }
        else
        {
            GameData.Instance.ContinuousRight = 0;
        }

        // Raises AllHaveAnswer and DayHaveAnswer through the setter chain, and must come before
        // SendProblm1, which picks the question by HaveAnswer1.
        GameData.Instance.HaveAnswer1 += 1;
        SendProblm1();
    }

    #endregion

    public void ShowText(string str)
    {
        // The popup is opened once and cached; later calls reuse the same TopUI.
        if (topUI == null)
        {
            topUI = UIManager.Instance.ShowPopUp<TopUI>();
        }

        topUI.ShowText(str);
    }

    /// <summary>
    /// 展示红包飞
    /// </summary>
    /// <param name="num"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public void ShowRedAnim(int num, Vector3 start, Vector3 end)
    {
        if (topUI == null)
        {
            topUI = UIManager.Instance.ShowPopUp<TopUI>();
        }

        topUI.RedAnim(num, start, end);
    }

    public void ShowPigAnim(int num, Vector3 start, Vector3 end)
    {
        if (topUI == null)
        {
            topUI = UIManager.Instance.ShowPopUp<TopUI>();
        }

        topUI.PigAnim(num, start, end);
    }

    /// <summary>
    /// 3D坐标转UGUI坐标
    /// </summary>
    /// <param name="pos"></param>
    public Vector2 WorldToUGUI(Vector3 pos)
    {
        // World point to screen pixels, shifted to a centre origin, then scaled to the root size,
        // e.g. screen 1080x1920, root 720x1280, screen point (810, 960) gives (270, 0) and then
        // (180, 0).
        Vector2 uiSize = UIManager.Instance.root.GetComponent<RectTransform>().sizeDelta;
        Vector2 ViewportPosition = Camera.main.WorldToScreenPoint(pos);
        Vector2 temp1;
        temp1.x = ViewportPosition.x - Screen.width / 2;
        temp1.y = ViewportPosition.y - Screen.height / 2;
        Vector2 WorldObject_ScreenPosition;
        WorldObject_ScreenPosition.x = (temp1.x) / Screen.width * uiSize.x;
        WorldObject_ScreenPosition.y = (temp1.y) / Screen.height * uiSize.y;
        return WorldObject_ScreenPosition;
    }

    /// <summary>
    /// 展示手指特效
    /// </summary>
    public void ShowFinger(RectTransform obj)
    {
        if (guide == null)
        {
            guide = UIManager.Instance.ShowPopUp<UIGuidePanel>();
        }

        // Moved to the last sibling so it draws above the other children of its parent.
        guide.transform.SetSiblingIndex(guide.transform.parent.childCount - 1);
        guide.ShowGuideView2(obj);
        guide.hintObj.SetActive(false);
        guide.StartFingerAnim(obj.transform);
    }

    /// <summary>
    /// 引导特效
    /// </summary>
    /// <param name="obj"></param>
    public void ShowGuideView(RectTransform obj)
    {
        if (guide == null)
        {
            guide = UIManager.Instance.ShowPopUp<UIGuidePanel>();
        }

        guide.transform.SetSiblingIndex(guide.transform.parent.childCount - 1);
        guide.ShowGuideView(obj);
        guide.hintObj.SetActive(true);
        guide.hintObj.transform.position = obj.transform.position + new Vector3(0, -2f, 0);
        guide.txtStr.text = $"抽奖即可提现！微信秒到账！\n任意点击继续";
        // The listener of an earlier call is removed first, so one HintFinger handler stays.
        guide.clickGoOn.GetComponent<Button>().onClick.RemoveAllListeners();
        guide.clickGoOn.GetComponent<Button>().onClick.AddListener(() => { HintFinger(); });
        guide.clickGoOn.SetActive(true);
        guide.CloseFingerAnim();
        guide.guideView.SetDefultTransparency();
    }

    /// <summary>
    /// 关闭引导特效
    /// </summary>
    public void HintFinger()
    {
        // Hides the panel and drops the cache, so the next ShowFinger or ShowGuideView opens it
        // again.
        if (guide != null)
        {
            UIManager.Instance.Hide<UIGuidePanel>();
            guide = null;
        }
    }
}

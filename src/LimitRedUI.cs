/*
 * Drives a timed red-packet popup. Show fills a progress bar toward a 0.3 cash target and counts
 * down the time left since a stored click time, closing the popup when the count reaches zero. The
 * open button plays a rewarded video, shows the reward and notifies the MainUI given to Open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Tool.Utils.Time.GameClock2;

public class LimitRedUI : UIBase
{
    public Button btnClose;
    public Button btnLucky;
    public Button btnOpen;

    public Text txtPro;
    public Text txtTime;
    public Image imgPro;

    private MainUI mui;
    Tweener twen;

    // Start is called before the first frame update
    void Start()
    {
        btnClose.onClick.AddListener(OnClose);
        btnLucky.onClick.AddListener(OnLucky);
        btnOpen.onClick.AddListener(OnOpen);
    }

    public override void Show()
    {
        base.Show();
        // Progress is the cash over 0.3, capped at 1, so 0.15 gives 0.5 and "50%".
        float pro = GameData.Instance.GetReturnCash() / 0.3f;
        if (pro > 1) pro = 1;
        imgPro.fillAmount = pro;
        txtPro.text = $"{(pro * 100).ToString("f0")}%";

        var td = DateTime.Now - Convert.ToDateTime(GameData.Instance.LimitClickDataTime);

        // Remaining seconds are limitTime minus the seconds since the stored click time, so 600
        // with 100 elapsed leaves 500 and displays "08:20".
        float time = GameData.Instance.limitTime - (float)td.TotalSeconds;
        AudioController.Play("Hongbao");
        // While a countdown is still playing, Show returns here after the sound, so the show event
        // and the banner are skipped.
        if (twen!=null&& twen.IsPlaying()) return;
        twen = DOTween.To(() =>
        {
            return (float)time;
        }, (x) =>
        {
            time = x;
        }, 0, time).SetEase(Ease.Linear).OnUpdate(() =>
        {
            txtTime.text = $"{(int)time/60:D2}:{(int)time%60:D2}";
        }).OnComplete(()=> 
        {
            OnClose();
        });
                UmengDisMgr.Instance.CountOnNumber($"xs_hb_show");
        AdControl.Instance.ShowBanner();
    }

    public override void Hide()
    {
        base.Hide();
        // The banner shown in Show is hidden again whenever the popup closes.
        AdControl.Instance.HideBanner();
    }

    void OnOpen()
    {
        AdControl.Instance.ShowRwAd("xs_hb_video",()=>
        {
            var value = GameData.Instance.GetVideoReward();
            UIManager.Instance.ShowPopUp<AcquisitionRedUI>("").OnOpen(value, true);
            // mui must have been set through Open before the reward callback runs.
            mui.Waiting();
            OnClose();
            UmengDisMgr.Instance.CountOnNumber($"xs_hb_get");
        });
    }

    public void Open(MainUI ui)
    {
        this.mui = ui;
    }

    void OnLucky()
    {
        if (!GameData.Instance.isCanLucky)
        {
            GameManager.instance.ShowText("暂无抽奖机会，继续答题可获得抽奖提现机会");
            return;
        }
        UIManager.Instance.ShowPopUp<LuckyUI>("");
    }

    void OnClose()
    {
        UIManager.Instance.Hide<LimitRedUI>();
    }
}

/*
 * Red-envelope popup that offers a cash reward for watching a rewarded ad. The caller must call
 * OnShow first to set the ad key and result callback, and the key also decides which analytics
 * events fire. Show draws a progress bar from GetReturnCash and shows a banner, which Hide removes
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PaoPaoOpenUI : UIBase {
    Action<bool> cb;
    string key;
    public Button btnOpen;
    public Button btnClose;
    public Button btnLucky;
    public Image imgPro;
    public Text txtPro;
    private void Start() {
        btnLucky.onClick.AddListener(OnLucky);
        btnOpen.onClick.AddListener(OnOpen);
        btnClose.onClick.AddListener(OnClose);
    }

    private void OnClose() {
        UIManager.Instance.Hide<PaoPaoOpenUI>();
    }

    /// <summary>
    /// When the ad completes, the reward is fetched and shown in AcquisitionRedUI, this popup
    /// closes and the caller gets true. This is the only path that invokes the callback.
    /// </summary>
    private void OnOpen() {
        Util.Singleton<AdControl>.Instance.ShowRwAd(key, ()=> 
        {
            float money=GameData.Instance.GetVideoReward();
            UIManager.Instance.ShowPopUp<AcquisitionRedUI>().OnOpen(money,true);
            OnClose();
            cb?.Invoke(true);
            if(key=="bubble_hb_video") {
                UmengDisMgr.Instance.CountOnNumber("bubble_hb_get",null);
            }
            if(key=="game_awaken_video") {
                UmengDisMgr.Instance.CountOnNumber("awaken_hb_get",null);
            }
        });
    }

    /// <summary>
    /// Without a lottery chance, only a message is shown and the popup stays open.
    /// </summary>
    private void OnLucky() {
        if(!GameData.Instance.isCanLucky) {
            GameManager.instance.ShowText("暂无抽奖机会，继续答题可获得抽奖提现机会");
            return;
        }
        UIManager.Instance.ShowPopUp<LuckyUI>();
        OnClose();
    }

    /// <summary>
    /// This hides the message ad while the popup is up.
    /// </summary>
    public void OnShow(Action<bool> b,string k) {
        cb= b;
        key=k;
        if(k=="bubble_hb_video") {
            UmengDisMgr.Instance.CountOnNumber("bubble_hb_show",null);
        }
        if(k=="game_awaken_video") {
            UmengDisMgr.Instance.CountOnNumber("awaken_hb_show",null);
        }
        Util.Singleton<AdControl>.Instance.HideMessageAd();
    }

    public override void Show() {
        base.Show();
        // Progress is the return cash as a share of 0.3, capped at 1, so 0.15 gives 0.5 and "50%".
        float current =GameData.Instance.GetReturnCash() / 0.3f;
        if(current > 1f) {
            current = 1;
        }
        imgPro.fillAmount = current;
        txtPro.text = string.Format("{0}%", (current*100).ToString("f0"));
        
        AudioController.Play("Hongbao");
        Util.Singleton<AdControl>.Instance.ShowBanner();
    }

    public override void Hide() {
        base.Hide();
        Util.Singleton<AdControl>.Instance.HideBanner();
    }
}

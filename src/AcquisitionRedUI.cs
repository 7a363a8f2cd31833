/*
 * A popup that shows a cash reward and an optional piggy-bank bonus, credits them when the player
 * collects, and keeps a message ad up while it is open. OnOpen stores the reward and decides
 * whether the pig bonus applies. Show fills the return-cash progress bar after half a second.
 * OnGet, reached directly or through OnLucky, credits GameData and PiggyBankData and hides the
 * popup. Hide clears the pig icon and removes the message ad.
 */
using Crosstales.RTVoice;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AcquisitionRedUI : UIBase
{
    public Button btnGet;
    public Button btnLucky;
    public Image imgPro;
    public Image imgPig;
    public Text txtPro;
    public Text txtAdd;
    public Text txtPigAdd;
    private float reward;
    private int pigadd;


    private void Start()
    {
        btnLucky.onClick.AddListener(OnLucky);
        btnGet.onClick.AddListener(OnGet);
    }

    //领取奖励
    private void OnGet()
    {
        // Setting false before true means the value always changes to true on each collect,
        // instead of possibly staying true.
        GameData.Instance.NeedShowRed.Value = false;
        GameData.Instance.NeedShowRed.Value = true;

        GameData.Instance.RMB += reward;
        // The pig icon is active only after OnOpen with isPig true, and Hide turns it off, so a
        // bonus never carries over to the next opening.
        if (imgPig.gameObject.activeSelf)
        {
            GameData.Instance.NeedShowPig.Value = false;
            GameData.Instance.NeedShowPig.Value = true;
            PiggyBankData.Instance.UpdatePiggyBank(pigadd);
        }
        UIManager.Instance.Hide<AcquisitionRedUI>();
    }

    //抽奖
    private void OnLucky()
    {
        UIManager.Instance.ShowPopUp<LuckyUI>("");
        // Opening the lottery also collects the same reward and closes this popup.
        OnGet();
    }

    public override void Show()
    {
        base.Show();
        Observable.Timer(System.TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            // Progress is return cash against 0.3, capped at 1. For example, 0.15 gives 0.5, shown
            // as "50%".
            float pro = GameData.Instance.GetReturnCash() / 0.3f;
            if (pro >= 1) pro = 1;
            imgPro.fillAmount = pro;
            txtPro.text = string.Format("{0}%", (pro * 100).ToString("f0"));
            AudioController.Play("Congratulation");
        });

        ShowMsg();
    }
    public override void Hide()
    {
        base.Hide();
        imgPig.gameObject.SetActive(false);
        HintMsg();
    }

    /// <summary>
    /// OnOpen must run before OnGet, or the reward from the previous opening is credited. For
    /// example, a reward of 1.5 displays as "+1.50元".
    /// </summary>
    public void OnOpen(float rewar, bool isPig)
    {
        reward = rewar;
        txtAdd.text = string.Format("+{0}<size=43>元</size>", reward.ToString("f2"));
        if (isPig)
        {
            imgPig.gameObject.SetActive(true);
            pigadd = PiggyBankData.Instance.GetPigIcon();
            txtPigAdd.text = "+" + pigadd;
        }
        else
        {
            imgPig.gameObject.SetActive(false);
        }
    }

    public void ShowMsg()
    {
        Util.Singleton<AdControl>.Instance.ShowMessageAd("msg");
        Util.Singleton<AdControl>.Instance.HideBanner();
    }

    void HintMsg()
    {
        Util.Singleton<AdControl>.Instance.HideMessageAd();
    }
}

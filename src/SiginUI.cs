/*
 * Daily sign-in view. Show refreshes the day count, and the button adds one to SiginTimes, stores
 * loginTime as text in SiginDataTime, then hides the view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日签到
/// </summary>
public class SiginUI : UIBase
{
    public Button btnSigin;
    public Text txtTimes;

    private void Start()
    {
        btnSigin.onClick.AddListener(OnSigin);
    }

    public override void Show()
    {
        base.Show();
        txtTimes.text = $"已签到{GameData.Instance.SiginTimes}天";
    }

    private void OnSigin()
    {
        GameData.Instance.SiginTimes += 1;
        GameData.Instance.SiginDataTime = GameData.Instance.loginTime.ToString();
        UIManager.Instance.Hide<SiginUI>();
    }
}

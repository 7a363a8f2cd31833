/*
 * Newcomer withdrawal popup that shows the current balance and logs its display. Closing it hands
 * over to the withdraw screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public  class NewGuide2UI : UIBase {
    public Button btnClose;
    public Text txtRmb;
    private void Start() {
        btnClose.onClick.AddListener(OnClose);
        txtRmb.text = string.Format("当前账号余额：<color=#ff782f>{0}元</color>",GameData.Instance.RMB.ToString("f2"));
        UmengDisMgr.Instance.CountOnPeoples("newer_guide", "显示新人提现弹窗");
    }

    private void OnClose() {
        UIManager.Instance.Hide<NewGuide2UI>();
        UIManager.Instance.ShowPopUp<WithdrawUI>();
    }
}

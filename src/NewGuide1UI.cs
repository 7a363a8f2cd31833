/*
 * Newcomer guide popup that shows how many right answers are needed and logs its display. Closing
 * it hides the popup and runs the callback given through OnShow, which MainUI uses to continue its
 * guide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class NewGuide1UI : UIBase {
    public Button btnClose;
    public Text txtNum;

    private Action close;
    private void Start() {
        btnClose.onClick.AddListener(OnClose);
        txtNum.text=string.Format("答对<size=100><color=#ff713f>{0}</color></size>道题",GameData.Instance.newAnswer);
        UmengDisMgr.Instance.CountOnPeoples("newer_guide", "显示开始赚钱弹窗");
    }

    private void OnClose() {
        UIManager.Instance.Hide<NewGuide1UI>();
        close?.Invoke();
    }

    public void OnShow(Action cl) {
        close = cl;
    }
}

/*
 * Holds the loading screen until server data is reported ready. It then fills the progress bar
 * over 1.5 s, switches to MainUI and hides itself. On startup it also either records a first
 * launch or shows a splash ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tool.GameLogic;
using Tool.Utils.Time.GameClock2;
using UniRx;

public class LoadingUI : UIBase
{
    public Text txtPro;

    public Image imgPro;
    public Image imgPro2;
    // Start is called before the first frame update
    void Start()
    {
        imgPro.fillAmount = 0;
        GameClock.ServerDataSuccess.Subscribe((a) =>
        {
            // Only a true value starts the load animation, and a false value leaves the screen
            // waiting.
            if (a)
            {
                float pro = 0;
                DOTween.To(() =>
                {
                    return (float)pro;
                }, (x) =>
                {
                    pro = x;
                }, 1, 1.5f).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    imgPro.fillAmount = pro;
                    txtPro.text = "努力加载中:" + (pro * 100).ToString("f2") + "%";
                });
                // The screen switch hangs on this move tween. It has the same 1.5 s length as the
                // fill, so both finish together.
                imgPro2.rectTransform.DOLocalMoveX(300, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    UIManager.Instance.Show<MainUI>("");
                    UIManager.Instance.Hide<LoadingUI>();

                });
            }
        });

        // On the first launch, the event is counted and the flag is set, and the splash ad is
        // skipped. Every later launch shows the splash.
        if (GameData.Instance.FirstEnter == 0)
        {
            UmengDisMgr.Instance.CountOnPeoples("FirstEnterLoading");
            GameData.Instance.FirstEnter = 1;
        }
        else
        {
            AdControl.Instance.ShowSplash();
        }

    }
}

/*
 * Guide overlay. ShowGuideView points GuideView's hole at a rect, and ShowGuideView2 also calls
 * SetAllTransparency. The finger animation bobs the finger over a target until it is closed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 引导层: the dark overlay with its hole, the hint and the finger.
/// </summary>
public class UIGuidePanel : UIBase
{
    public GuideView guideView;
    public GameObject hintObj;
    public Text txtStr;
    public GameObject clickGoOn;
    public Image finger;
    private Tween fingerTween;

    public void ShowGuideView(RectTransform rect)
    {
        guideView.SetTargetRect(rect);
    }

    public void ShowGuideView2(RectTransform rect)
    {
        guideView.SetTargetRect(rect);
        guideView.SetAllTransparency();
    }

    public void StartFingerAnim(Transform target)
    {
        // Any running tween is killed first, so two tweens never drive the finger at once.
        CloseFingerAnim();
        finger.gameObject.SetActive(true);
        finger.transform.position = target.position;
        // Starting from the target's world position, the finger loops forever, yoyo style, to 20
        // units right and 20 down in local space and back, 0.5 s each way.
        fingerTween = finger.transform.DOLocalMove(finger.transform.localPosition + new Vector3(20, -20, 0), 0.5f)
            .SetLoops(-1, LoopType.Yoyo);
    }

    public void CloseFingerAnim()
    {
        fingerTween?.Kill();
        finger.gameObject.SetActive(false);
    }
}

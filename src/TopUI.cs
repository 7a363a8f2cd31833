/*
 * Top-layer effects. ShowText shows a tip for two seconds, while RedAnim and PigAnim fly copies of
 * the red-packet or pig icon from start to end in world space.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top layer: tips and the red packets and pig icons that fly to their buttons.
/// </summary>
public class TopUI : UIBase
{
    public Text txtTip;
    public Image red;
    public Image pig;
    private IDisposable tipTimer;

    public void ShowText(string str)
    {
        txtTip.text = str;
        txtTip.gameObject.SetActive(true);
        // The previous timer is disposed so an older timer cannot hide a newer tip early; each tip
        // gets its full two seconds.
        tipTimer?.Dispose();
        tipTimer = Observable.Timer(TimeSpan.FromSeconds(2f)).Subscribe(_ => { txtTip.gameObject.SetActive(false); });
    }

    public void RedAnim(int num, Vector3 start, Vector3 end)
    {
        Fly(red, num, start, end);
    }

    public void PigAnim(int num, Vector3 start, Vector3 end)
    {
        Fly(pig, num, start, end);
    }

    private void Fly(Image icon, int num, Vector3 start, Vector3 end)
    {
        // Copies leave 0.05 s apart and each takes 0.6 s, so num 3 starts at 0, 0.05 and 0.1 s;
        // each copy is destroyed on arrival, and num 0 or less makes none.
        for (int i = 0; i < num; i++)
        {
            Image copy = Instantiate(icon, transform);
            copy.gameObject.SetActive(true);
            copy.transform.position = start;
            copy.transform.DOMove(end, 0.6f).SetDelay(i * 0.05f).OnComplete(() => { Destroy(copy.gameObject); });
        }
    }
}

/*
 * Extension helpers that build DOTween sequences for a heartbeat scale pulse and for counting a
 * number from a start value to a target. Each frame's value goes to a Text or a callback. Each
 * method creates and starts its own sequence and returns nothing, so callers cannot stop or chain
 * it. The end of a count is signalled only through the optional onComplete.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;


public static class DoTweenExtension
{
    /// <summary>
    /// 在panel上做id特效动画
    /// </summary>
    /// <param name="mtrans">操作的动画平面</param>
    /// <param name="duration">单次动画时间</param>
    /// <param name="skipTimes">跳动的次数</param>
    /// <param name="skipSpeed">跳动速度提升</param>
    public static void DoAnimation_heartbeat(this Transform mtrans, float duration, int skipTimes, float skipSpeed)
    {
        Sequence m_Sequence = DOTween.Sequence();
        // The scale is captured once, so every beat grows to 1.2 times the original scale and
        // returns to it.
        Vector3 scale = mtrans.localScale;
        for (int i = 0; i < skipTimes; i++)
        {
            // Each beat is shorter than the one before. With duration 1 and skipSpeed 0.5, the
            // half-beats last 0.5, then 0.333, then 0.25 seconds.
            float half = duration / (1 + skipSpeed * i) / 2;
            m_Sequence.Append(mtrans.DOScale(scale * 1.2f, half));
            m_Sequence.Append(mtrans.DOScale(scale, half));
        }
    }

    //文字过度

    public static void TextJump(this Text mtext, float oldtext, float newText, float durtion, Action onComplete)
    {

        Sequence m_Sequence = DOTween.Sequence();
        m_Sequence.SetAutoKill(true);
        m_Sequence.Append(DOTween.To((value) =>
        {
            mtext.text = value.GetFloat(1).ToString();

        }, oldtext, newText, durtion));
        // Runs only after the counting tween has finished; a null onComplete is allowed.
        m_Sequence.AppendCallback(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }


    /// <summary>
    /// 数字变化
    /// </summary>
    /// <param name="startNumber"></param>
    /// <param name="targetNumber"></param>
    /// <param name="durtion"></param>
    /// <param name="callbackValue"></param>
    public static void NumberJump(int startNumber, int targetNumber, float durtion, Action<int> callbackValue)
    {

        Sequence m_Sequence = DOTween.Sequence();
        m_Sequence.SetAutoKill(true);
        m_Sequence.Append(DOTween.To((value) =>
        {
            // The cast truncates, so the callback receives whole numbers and may get the same
            // number on several frames in a row.
            callbackValue((int)value);
        }, (float)startNumber, (float)targetNumber, durtion));

    }

    /// <summary>
    /// Same integer count as the overload above, with onComplete invoked after the last value.
    /// </summary>
    public static void NumberJump(int startNumber, int targetNumber, float durtion, Action<int> callbackValue, Action onComplete)
    {

        Sequence m_Sequence = DOTween.Sequence();
        m_Sequence.SetAutoKill(true);
        m_Sequence.Append(DOTween.To((value) =>
        {
            callbackValue((int)value);
        }, (float)startNumber, (float)targetNumber, durtion));

        m_Sequence.AppendCallback(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }


    /// <summary>
    /// Passes the tweened float through unrounded.
    /// </summary>
    public static void NumberJump(float startNumber, float targetNumber, float durtion, Action<float> callbackValue)
    {

        Sequence m_Sequence = DOTween.Sequence();
        m_Sequence.SetAutoKill(true);
        m_Sequence.Append(DOTween.To((value) =>
        {
            callbackValue((float)value);
        }, (float)startNumber, (float)targetNumber, durtion));
    }


}

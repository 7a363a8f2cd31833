/*
 * Runs a ticker of masked withdrawal announcements. Each Text slides along X to its mirrored
 * position, restarts, and gets a new random message on every pass. StopHorse restores the
 * positions recorded in Start.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HorseRun : MonoBehaviour
{
    public List<Text> texts;
    List<Vector3> pos;
    List<Tween> tweens;

    System.Random random;
    List<float> ranlist;
    // Start is called before the first frame update
    void Start()
    {
        pos = new List<Vector3>();
        for (int i = 0; i < texts.Count; i++)
        {
            pos.Add(texts[i].transform.position);
        }
    }

    /// <summary>
    /// Lists and the random source are created here so that StartHorse and StopHorse find them
    /// ready.
    /// </summary>
    public HorseRun()
    {
        tweens = new List<Tween>();
        random = new System.Random();
        ranlist = new List<float> { 0.3f, 0.5f, 1,100 };
    }

    public void StartHorse()
    {
        float d = 0;
        for (int i = 0; i < texts.Count; i++)
        {
            texts[i].gameObject.SetActive(true);
            // The message is filled once before the tween starts. After that, OnStepComplete
            // refreshes it at the end of each 5 s pass.
            RandmText(texts[i]).Invoke();
            tweens.Add(texts[i].transform.DOMoveX(-texts[i].transform.position.x, 5).SetEase(Ease.Linear).SetLoops(-1).SetDelay(d).OnStepComplete(RandmText(texts[i])));
            // Each text starts 1.5 s after the one before it, which spaces the messages along the
            // track.
            d +=1.5f;
        }
    }

    TweenCallback RandmText(Text text)
    {
        TweenCallback callback = () =>
        {
            var rscord = ChatRoomData.Instance.GetRandomUser();
            var cash = ranlist[random.Next(ranlist.Count)];
            // Drawing the last list entry switches to a random whole number from 0 to 399 instead
            // of the listed amounts.
            if(cash == ranlist[ranlist.Count-1])
            {
                cash = random.Next(400);
            }
            // Keeps only the first and last characters of the name, so "abcd" becomes "a***d".
            string name = rscord.name.Substring(0, 1) + "***" + rscord.name.Substring(rscord.name.Length - 1, 1);
            string str = string.Format("恭喜<color=#ff773b>{0}</color>成功提现<color=#ff773b>{1}</color>元",name,cash);
            text.text = str;
        };
        return callback;
    }

    public void StopHorse()
    {
        if (tweens == null || tweens.Count < 1)
        {
            return;
        }
        for (int i = 0; i < tweens.Count; i++)
        {
            // Tweens were added in the same order as texts, so index i matches the same text and
            // its saved start position.
            tweens[i].Kill();
            texts[i].transform.position = pos[i];
            texts[i].gameObject.SetActive(false);
        }
        tweens.Clear();
    }
}

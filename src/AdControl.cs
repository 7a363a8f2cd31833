/*
 * Routes the game's ad calls to AdPlatform. ShowRwAd pays onReward at once while the video switch
 * (videoOn, true until VideoSwicth changes it) is off; otherwise it shows a rewarded video and,
 * only when the callback reports it watched, adds one to GameData.AllVideos, sets haveVideo and
 * then pays. An unwatched video gives neither count nor reward. The other methods pass a kind name
 * and key to AdPlatform.Show or Hide, or hand AdPlatform's value to a callback.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's side of the ad platform. With the GM video switch off, rewards come without a video.
/// </summary>
public class AdControl : Util.Singleton<AdControl>
{
    private bool videoOn = true;

    public void ShowRwAd(string key, Action onReward)
    {
        if (!videoOn)
        {
            onReward();
            return;
        }

        AdPlatform.ShowRewardVideo(key, watched =>
        {
            if (watched)
            {
                GameData.Instance.AllVideos += 1;
                GameData.Instance.haveVideo = true;
                onReward();
            }
        });
    }

    public void ShowIntAd(string key)
    {
        AdPlatform.Show("interstitial", key);
    }

    public void ShowBanner()
    {
        AdPlatform.Show("banner");
    }

    public void HideBanner()
    {
        AdPlatform.Hide("banner");
    }

    public void ShowMessageAd(string key)
    {
        AdPlatform.Show("message", key);
    }

    public void HideMessageAd()
    {
        AdPlatform.Hide("message");
    }

    public void ShowSplash()
    {
        AdPlatform.Show("splash");
    }

    public void GetAdIntExtraParams(string id, Action<string> callback)
    {
        callback(AdPlatform.GetIntExtraParams(id));
    }

    public void VideoSwicth(bool on)
    {
        videoOn = on;
        Debug.Log("视频开关:" + on);
    }

    public void GetAndroidID(Action<string> callback)
    {
        callback(AdPlatform.DeviceId());
    }
}

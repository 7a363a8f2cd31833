// Stand-in for the ad platform SDK: a rewarded video counts as watched at once; banners, message
// ads, interstitials and the splash are only written out. Extra params come from a table that only
// a test fills.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdPlatform
{
    public static Dictionary<string, string> IntExtraParams = new Dictionary<string, string>();

    public static void ShowRewardVideo(string key, Action<bool> onClose)
    {
        Console.WriteLine("[ad] rewarded video " + key + " watched");
        onClose(true);
    }

    public static void Show(string kind, string key = "") => Console.WriteLine($"[ad] show {kind} {key}");
    public static void Hide(string kind) => Console.WriteLine($"[ad] hide {kind}");

    public static string GetIntExtraParams(string id) => IntExtraParams.TryGetValue(id, out var v) ? v : "";

    public static string DeviceId()
    {
        if (PlayerPrefs.GetString("ad_device_id") == "") PlayerPrefs.SetString("ad_device_id", Guid.NewGuid().ToString("N").Substring(0, 16));
        return PlayerPrefs.GetString("ad_device_id");
    }
}

/*
 * A scene-wide component that handles the back key, reacts to the app being paused and resumed,
 * and decides when interstitial ads may show. At startup it waits 4 seconds, then asks AdControl
 * for a start count and an interval for each id in intIds. It stores these in startDic and
 * intervaltDic, which GetInfo and HaveIntAd read. GameData.isVedioing acts as a short shared
 * guard, so that resuming the app right after an ad or the exit popup does not show another
 * interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MainGame : MonoBehaviour
{
    public static MainGame m_this;
    /// <summary>
    /// Ids whose start and interval settings are fetched at startup; HaveIntAd fetches those of
    /// an id not fetched yet, and applies its rule to each id once fetched.
    /// </summary>
    List<string> intIds = new List<string>{ "win_close_half", "tx_half", "cqg_half", "cjtx_half", "csd_half","win_qthb_video"};
    /// <summary>
    /// Both dictionaries are keyed by ad id and are filled together, so an id found in one is also
    /// in the other.
    /// </summary>
    Dictionary<string, int> startDic;
    Dictionary<string, int> intervaltDic;

    private void Awake()
    {
        m_this = this;
        // Turns off all Unity logging, so the Debug.Log calls here produce no output.
        Debug.unityLogger.logEnabled = false;
    }

    void Start()
    {
        GetAdIntExtraParams();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Util.Singleton<AdControl>.Instance.ShowIntAd("exit_game");
            UIManager.Instance.ShowPopUp<ExitUI>();
            // The guard is held for 5 seconds so the pause and resume caused by the exit ad does
            // not trigger the awaken ad. AddTo ends the timer if this object is destroyed.
            GameData.Instance.isVedioing = true;
            Observable.Timer(System.TimeSpan.FromSeconds(5f)).Subscribe(_ =>
            {
                GameData.Instance.isVedioing = false;
            }).AddTo(this);
        }
    }


    private void OnApplicationPause(bool focus)
    {
        // Unity passes true here when the app goes to the background and false when it comes back.
        if (focus)
        {
            //离开应用时暂停语音播报
            Crosstales.RTVoice.Speaker.Pause();
            Debug.Log("进入后台");
        }
        else
        {
            // On resume without the guard, the awaken ad is shown and the guard is held for 3
            // seconds; with the guard already set, speech is unpaused instead.
            if (!GameData.Instance.isVedioing)
            {
                GameData.Instance.isVedioing = true;
                //被唤起时显示原生插屏
                Util.Singleton<AdControl>.Instance.ShowIntAd("game_awaken");
                Observable.Timer(System.TimeSpan.FromSeconds(3f)).Subscribe(_ =>
                {
                    GameData.Instance.isVedioing = false;
                }).AddTo(this);
            }
            else
            {
                Crosstales.RTVoice.Speaker.UnPause();
            }
        }
    }

    //显示红包
    void ShowRed()
    {
        UIManager.Instance.ShowPopUp<PaoPaoOpenUI>().OnShow(_ =>
        {
        }, "game_awaken_video");
    }

    void GetAdIntExtraParams()
    {
        startDic = new Dictionary<string, int>();
        intervaltDic = new Dictionary<string, int>();
        StartCoroutine(StartExtraParams());
        Debug.Log("开始获取插屏信息协程");
    }

    IEnumerator StartExtraParams()
    {
        // The first request waits 4 seconds, and requests are then spaced 0.15 seconds apart.
        yield return new WaitForSeconds(4f);
        for (int i = 0; i < intIds.Count; i++)
        {
            string id = intIds[i];
            Util.Singleton<AdControl>.Instance.GetAdIntExtraParams(id, (info) =>
            {
                Debug.Log($"{id}插屏信息：{info}");
                if (info != null && info.Length > 0)
                {
                    // Info must hold single digits at index 0 and index 2. For example, "2,3"
                    // gives start 2 and interval 3. Empty or null info gives start 0 and interval
                    // 1, which allows every count.
                    int start = int.Parse(info.Substring(0, 1));
                    int interval = int.Parse(info.Substring(2, 1));
                    startDic[id] = start;
                    intervaltDic[id] = interval;
                }
                else
                {
                    startDic[id] = 0;
                    intervaltDic[id] = 1;
                }
                Debug.Log($"{id}:{startDic[id]}");
            });
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// Returns {start, interval}, or {1, 3} for an id whose settings have not arrived yet.
    /// </summary>
    public int[] GetInfo(string key)
    {
        if (startDic.ContainsKey(key))
        {
            return new int[2] { startDic[key], intervaltDic[key] };
        }
        return new int[2] { 1, 3 };
    }

    /// <summary>
    /// True when AllHaveAnswer is at least start and is a multiple of interval. With start 2 and
    /// interval 3, a count of 3 gives true, 4 gives false, and 1 gives false.
    /// </summary>
    public bool HaveIntAd(string id)
    {
        int have = GameData.Instance.AllHaveAnswer;
        if (startDic.ContainsKey(id))
        {
            int start = startDic[id];
            int interval = intervaltDic[id];
            if (have < start)
            {
                return false;
            }
            if ((have % interval) != 0)
            {
                return false;
            }
            return true;
        }
        // For an id not fetched yet, the fetch starts here, and this call returns false regardless
        // of the result.
        Util.Singleton<AdControl>.Instance.GetAdIntExtraParams(id, (info) =>
        {
            Debug.Log($"{id}插屏信息：{info}");
            if (info != null && info.Length > 0)
            {
                int start = int.Parse(info.Substring(0, 1));
                int interval = int.Parse(info.Substring(2, 1));
                startDic[id] = start;
                intervaltDic[id] = interval;
            }
            else
            {
                startDic[id] = 0;
                intervaltDic[id] = 1;
            }
        });
        return false;
    }
}

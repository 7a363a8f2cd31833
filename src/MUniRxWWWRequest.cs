/*
 * Runs HTTP GET requests as coroutines on one hidden, scene-persistent GameObject and reports the
 * result to a callback. AutoInit creates that object, and its Awake sets Instance, so AutoInit has
 * to run before Instance is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;

public class MUniRxWWWRequest : MonoBehaviour
{
    public static MUniRxWWWRequest Instance;

    private Dictionary<string, string> mDic = new Dictionary<string, string>();

    /// <summary>
    /// Static flag, so repeated AutoInit calls create the host object only once.
    /// </summary>
    private static bool mIsInited = false;

    public static void AutoInit()
    {
        if (!(mIsInited))
        {
            mIsInited = true;
            GameObject go = new GameObject("UnRixWWW");
            DontDestroyOnLoad(go);
            go.AddComponent<MUniRxWWWRequest>();
        }
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    public void GetWWW(string url, Action<string, bool> callback)
    {
        mDic[url] = null;
        StartCoroutine(IE_GetWWW(url, callback));
    }

    IEnumerator IE_GetWWW(string url, Action<string, bool> callback)
    {

        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        // On a network or HTTP error the callback gets the error text and false; otherwise it gets
        // the body text and true.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
            callback(request.error, false);
        }
        else
        {
            callback(request.downloadHandler.text, true);
        }
        // The request is disposed only after the callback returns.
        request.Dispose();
        yield return null;
    }
}

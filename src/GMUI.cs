/*
 * Adds developer controls for adding currency, setting the ecpm and video-count values, and
 * switching video on or off. Each control writes straight into a shared singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class GMUI : UIBase
{
    // Start is called before the first frame update
    public Button btnAddIcon;
    public InputField ecpmInput;
    public InputField videoInput;
    public Toggle tglVideo;
    void Start()
    {
        btnAddIcon.onClick.AddListener(OnAddIcon);
        tglVideo.onValueChanged.AddListener(OnChangeVideo);
        ecpmInput.onEndEdit.AddListener(onEcpm);
        videoInput.onEndEdit.AddListener(OnVideos);
        // This runs after the listener is attached, so if the saved value differs from the
        // toggle's current state, OnChangeVideo fires and calls VideoSwicth once.
        tglVideo.isOn = GameData.Instance.isWatchVideo;
    }

    void OnVideos(string arg0)
    {
        // int.Parse throws on empty or non-integer text, so only whole numbers are accepted.
        int videos = int.Parse(arg0);
        GameData.Instance.AllVideos = videos;
    }

    void onEcpm(string arg0)
    {
        int ecpm = int.Parse(arg0);
        ConfigMgr.Instance.ecpm = ecpm;
    }

    void OnChangeVideo(bool arg0)
    {
        AdControl.Instance.VideoSwicth(arg0);
        GameData.Instance.isWatchVideo = arg0;
    }

    void OnAddIcon()
    {
        GameData.Instance.RMB += 10;
    }
}

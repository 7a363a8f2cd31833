/*
 * Settings popup for vibration, music and sound, plus the player ID and head image. Each toggle
 * stores 0 for on and 1 for off in GameData, and the music and sound toggles also set an audio
 * category volume. Show sets the toggles from the stored values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SettingUI : UIBase {

    public Button btnClose;
    public Toggle tglVibrator;
    public Toggle tglMusic;
    public Toggle tglSound;
    public Text txtID;
    public Image imgHead;

    private void Start() {
        btnClose.onClick.AddListener(OnClose);
        tglVibrator.onValueChanged.AddListener(OnVibrator);
        tglMusic.onValueChanged.AddListener(OnMusic);
        tglSound.onValueChanged.AddListener(OnSound);
        // The ID arrives through an AdControl callback, so the label is filled whenever that
        // returns.
        Util.Singleton<AdControl>.Instance.GetAndroidID(id=> 
        {
            txtID.text= "ID:"+id;
        });

        WeChatContral.Instance.UserUrl_sprite.Subscribe(s => {
            imgHead.sprite = s;
        }).AddTo(this);
    }

    /// <summary>
    /// The sound toggle drives the "Bgm" category at 70, while the music toggle drives "Music" at
    /// 100.
    /// </summary>
    void OnSound(bool arg0) {
        if(arg0) {
            GameData.Instance.SoundRecord = 0;
            AudioController.SetCategoryVolume("Bgm", 70);
        }
        else {
            GameData.Instance.SoundRecord =1;
            AudioController.SetCategoryVolume("Bgm", 0);
        }
    }

    void OnMusic(bool arg0) {
        if(arg0) {
            GameData.Instance.MusicRecord =0;
            AudioController.SetCategoryVolume("Music", 100);
        }
        else {
            GameData.Instance.MusicRecord =1;
            AudioController.SetCategoryVolume("Music", 0);
        }
    }

    void OnVibrator(bool arg0) {
        if(arg0) {
            GameData.Instance.VibratorRecord =0;
        }
        else {
            GameData.Instance.VibratorRecord =1;
        }
    }

    /// <summary>
    /// Setting isOn fires the listeners only when the value changes, and they then reapply the
    /// volume. A toggle already at its stored value leaves the volumes as they are.
    /// </summary>
    public override void Show() {
        base.Show();
        if(GameData.Instance.VibratorRecord==0) {
            tglVibrator.isOn=true;
        }else {
            tglVibrator.isOn=false;
        }
        if(GameData.Instance.MusicRecord==0) {
            tglMusic.isOn=true;
        }else {
            tglMusic.isOn=false;
        }
        if(GameData.Instance.SoundRecord==0) {
            tglSound.isOn=true;
        }else {
            tglSound.isOn=false;
        }
    }

    void OnClose() {
        UIManager.Instance.Hide<SettingUI>();
    }
}

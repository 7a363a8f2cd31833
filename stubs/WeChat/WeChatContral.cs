// Stand-in for the WeChat sign-in SDK: no account; the head picture is a blank sprite, and no
// withdraw events come.
using System;
using UniRx;
using UnityEngine;

public class WeChatContral
{
    static WeChatContral instance;
    public static WeChatContral Instance => instance ?? (instance = new WeChatContral());

    public ReactiveProperty<Sprite> UserUrl_sprite = new ReactiveProperty<Sprite>();
    public event Action<string, string, float, int> OnAddWithdraw;
    public event Action OnClear;

    public void mInit()
    {
        Console.WriteLine("[wechat] init");
        UserUrl_sprite.Value = new Sprite { name = "head" };
    }
}

/*
 * Runs an action once after a delay in seconds, using a UniRx timer tied to no object.
 */
using System;
using UniRx;
using UnityEngine;

public class UniRxExtension
{
    // 延时执行某个事件
    public static void DelayTime(float time, Action action)
    {
        Observable.Timer(System.TimeSpan.FromSeconds(time)).Subscribe
        (
          _ =>
          {
              action();
          }
        );
    }
}

// Stand-in for the Umeng analytics SDK: writes each counted event instead of sending it.
using System;

public class UmengDisMgr
{
    static UmengDisMgr instance;
    public static UmengDisMgr Instance => instance ?? (instance = new UmengDisMgr());

    public void CountOnNumber(string eventId, string label = null) => Console.WriteLine($"[umeng] {eventId} {label}");
    public void CountOnPeoples(string eventId, string label = null) => Console.WriteLine($"[umeng] people {eventId} {label}");
}

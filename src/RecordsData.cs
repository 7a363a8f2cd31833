/*
 * One withdrawal record. Two records are equal when key, time, rmb and state all match, and
 * GetHashCode combines the same four fields so equal records hash alike in sets and dictionaries.
 */
using System;

/// <summary>
/// 提现记录
/// </summary>
public class RecordsData
{
    public string key;
    public string time;
    public float rmb;
    public int state;

    public RecordsData(string key, string time, float rmb, int state)
    {
        this.key = key;
        this.time = time;
        this.rmb = rmb;
        this.state = state;
    }

    public override bool Equals(object obj)
    {
        return obj is RecordsData r && r.key == key && r.time == time && r.rmb == rmb && r.state == state;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(key, time, rmb, state);
    }
}

/*
 * Rounds a float to the given decimals through Math.Round on double, e.g. 1.2345f.GetFloat(2)
 * gives 1.23.
 */
using System;

public static class FloatExtension
{
    /// <summary>
    /// 保留digits位小数
    /// </summary>
    public static float GetFloat(this float value, int digits)
    {
        return (float)Math.Round(value, digits);
    }
}

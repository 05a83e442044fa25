/*
 * Static helpers that pack colours into integers and back, and read command-line switches into a
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpersToClassify
{
    public static Color IntToColor(int c)
    {
        // Red is the lowest byte, then green, then blue, so 0x00FF00 gives pure green.
        float r = (c % 256) / 255f;
        c >>= 8;
        float g = (c % 256) / 255f;
        c >>= 8;
        float b = (c % 256) / 255f;
        return new Color(r, g, b);
    }
    public static int ColorToInt(Color c)
    {
        int p = Mathf.RoundToInt(c.b * 255);
        p = (p << 8) + Mathf.RoundToInt(c.g * 255);
        p = (p << 8) + Mathf.RoundToInt(c.r * 255);
        return p;
    }

    public static Dictionary<string, string> GetCommandlineArgs()
    {
        Dictionary<string, string> argDictionary = new Dictionary<string, string>();

        var args = Environment.GetCommandLineArgs();

        for (int i = 0; i < args.Length; ++i)
        {
            // Keys are lower-cased but values are not. A switch followed by another switch, or by
            // nothing, maps to null. A repeated switch makes Add throw.
            var arg = args[i].ToLower();
            if (arg.StartsWith("-"))
            {
                var value = i < args.Length - 1 ? args[i + 1] : null;
                value = (value?.StartsWith("-") ?? false) ? null : value;

                argDictionary.Add(arg, value);
            }
        }
        return argDictionary;
    }
}

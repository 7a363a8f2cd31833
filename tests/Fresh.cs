using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install: the game's static state is set back and the save folder is new.
/// The game server stand-in runs on loopback for all tests.
/// </summary>
public abstract class Fresh
{
    protected static HttpListener Server;

    static Fresh()
    {
        try { Server = GameServer.Program.Start(GameServer.Program.DefaultPort); }
        catch (HttpListenerException) { }
    }

    static List<(FieldInfo field, object value)> first;

    protected Fresh()
    {
        ResetStatics();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "quiztest", Guid.NewGuid().ToString("N"));
    }

    protected static void ResetStatics()
    {
        if (first == null)
        {
            first = new List<(FieldInfo, object)>();
            var types = typeof(GameData).Assembly.GetTypes().SelectMany(t => new[] { t, t.BaseType })
                .Where(t => t != null && !t.IsGenericTypeDefinition).Distinct();
            foreach (Type t in types)
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) first.Add((f, f.GetValue(null)));
                }
            }
        }
        // Values as at start: an empty collection or other made object is made anew, a filled one is kept.
        foreach (var (field, value) in first)
        {
            bool makeAnew = value != null && !(value is string) && !field.FieldType.IsValueType && !(value is ICollection c && c.Count > 0)
                            && value.GetType().GetConstructor(Type.EmptyTypes) != null;
            field.SetValue(null, makeAnew ? Activator.CreateInstance(value.GetType()) : value);
        }
    }

    /// <summary>Loads the tables and the save, as the game does once the server's clock has answered.</summary>
    protected static GameData Init()
    {
        ConfigMgr.Instance.Init();
        GameData.Instance.OnInit();
        return GameData.Instance;
    }

    /// <summary>Runs frames that move no game time until the condition holds or ten real seconds pass (for network answers).</summary>
    protected static void RunUntil(Func<bool> condition)
    {
        var end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            Frame.Step(0);
            System.Threading.Thread.Yield();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using CommonWorkFlow;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game through the Play host, with a fresh static state and a fresh PlayerPrefs file.</summary>
public static class GameHelper
{
    /// <summary>Forgets every object and re-runs the static initialisers of the game's types.</summary>
    public static void ResetStatics()
    {
        // Objects are forgotten before the statics are cleared and rebuilt, so every type
        // initializer below runs with no live objects from the previous boot.
        Engine.Reset();
        // Static fields of an open generic type cannot be read or set, so those types are skipped.
        // CEventMonitor<CEventObj> is added as the one closed type whose statics also need the
        // reset.
        Type[] types = typeof(GameDataUtils).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .Append(typeof(CEventMonitor<CEventObj>)).ToArray();
        foreach (Type type in types)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants cannot be assigned. Readonly statics are left for the type initializer
                // that runs next.
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    // Value types get their zero value and reference types null, so a field with
                    // no initializer starts as it does on a first load.
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            if (type.TypeInitializer != null)
            {
                // ConstructorInfo.Invoke does not run a type initializer twice: call it through IL
                DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
    }

    public static string NewPrefsFile()
    {
        // The "N" format gives 32 hex digits with no hyphens. Every call names a new file, so two
        // boots never share saved data by accident.
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    }

    /// <summary>A new start of the app on the given PlayerPrefs file (a new one when null).</summary>
    public static string Boot(string prefsFile = null)
    {
        prefsFile ??= NewPrefsFile();
        // Statics are rebuilt before the host is set up, so the host and the scenes it loads only
        // ever see the fresh state.
        ResetStatics();
        PlayHost.Setup(prefsFile);
        PlayHost.Boot();
        return prefsFile;
    }

    /// <summary>A saved player who has done the guidance and unlocked the first vehicle, started again.</summary>
    public static string ReturningPlayer()
    {
        string prefs = Boot();
        // The guidance is switched off by hand so the buy below is an ordinary purchase rather
        // than a guided step.
        GameDataUtils.IsinGuidance = false;
        GameController._instance._mapRoot.BuyOrUpgrateItemBall(0);
        // "pause" writes the save to the prefs file, as the guidance test's check of UserData
        // after a pause shows. The second Boot then starts again from that save.
        PlayHost.Run("pause");
        return Boot(prefs);
    }

    public static string Text(string path)
    {
        // GameObject.Find returns null for a missing or inactive object, so this throws in that
        // case instead of returning a text.
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>Taps an active object through the host, as a typed `tap PATH`.</summary>
    public static void Tap(string path)
    {
        // The host answers "tapped PATH" only on a tap it made. Any other reply fails the test
        // here.
        Assert.Equal("tapped " + path, PlayHost.Run("tap " + path));
    }

    public static bool Shown(string path)
    {
        // An inactive object counts as not shown.
        return GameObject.Find(path) != null;
    }
}

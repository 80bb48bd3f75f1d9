using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host on a PlayerPrefs file of the test's own and plays typed commands.
public static class Play
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    public static Host Start(string prefs = null, bool onPC = true, CultureInfo culture = null, params (string key, object value)[] saved)
    {
        CultureInfo.CurrentCulture = culture ?? CultureInfo.InvariantCulture;
        prefs ??= NewPrefs();
        if (saved.Length > 0)
        {
            Engine.Reset(prefs);
            foreach (var (key, value) in saved)
                if (value is int i) PlayerPrefs.SetInt(key, i);
                else if (value is float f) PlayerPrefs.SetFloat(key, f);
                else PlayerPrefs.SetString(key, (string)value);
        }
        return new Host(prefs, onPC);
    }

    public static string Do(this Host host, params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += host.Execute(line);
        Assert.DoesNotContain("[error]", output);
        return output;
    }

    public static ScreenItem Item(string text) => Engine.Screen.FirstOrDefault(i => i.Text == text);
    public static bool Shows(string text) => Engine.Screen.Any(i => i.Text == text);
    public static bool ShowsPart(string part) => Engine.Screen.Any(i => i.Text.Contains(part));
    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();
    public static MenuScript Menu => Get<MenuScript>("MenuCamera");
    public static PlayerScript Rider => Get<PlayerScript>("PlayerPfb(Clone)");
    public static MenuToMap Carrier => Get<MenuToMap>("MenuToMapPfb(Clone)");
    public static bool RagDoll => GameObject.Find("RagDollPfb(Clone)");
    public static Transform RiderModel => GameObject.Find("PlayerPfb(Clone)").transform.Find("SaltoObj/TurnObj/NewSkateboard3");

    public static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    public static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    // Rolls ahead for a second, then jumps with Space held for half a second of charge.
    public static void Jump(Host host) => host.Do("hold UpArrow 1", "down Space", "wait 0.5", "up Space");

    // Up the ramp of map 1 at a slant from its right, braking into the coping, which the rider slides along to the left.
    public static void SlantIntoTheCoping(Host host) =>
        host.Do("hold RightArrow 0.15", "hold UpArrow 2.2", "hold LeftArrow 0.55", "hold UpArrow 0.45", "down DownArrow", "wait 0.1", "up DownArrow");

    // Holds the arrow on the side that the balance needle leans to, as a player keeps the balance on a slide.
    public static void KeepBalance(Host host, float seconds)
    {
        for (int i = 0; i < Host.ToFrames(seconds); i++)
        {
            float balance = (float)Field(Rider, "Balance");
            Engine.Hold(KeyCode.LeftArrow, balance < -0.2f);
            Engine.Hold(KeyCode.RightArrow, balance > 0.2f);
            host.Frames(1);
        }
        Engine.Hold(KeyCode.LeftArrow, false);
        Engine.Hold(KeyCode.RightArrow, false);
    }

    // From the menu into a map in the given mode (0 timed, 1 S-K-A-T-E, 2 free run), the rider spawned.
    public static Host Ride(int mode = 0, bool onPC = true, string prefs = null, params (string, object)[] saved)
    {
        Host host = Start(prefs, onPC, null, saved);
        for (int i = 0; i < mode; i++) host.Do("clickat 580 600");
        host.Do("click Play Map", "wait 1");
        Assert.NotNull(Rider);
        return host;
    }
}

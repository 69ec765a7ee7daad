using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a prefs file of the test's own and drives it with the example's
/// commands.
/// </summary>
static class Play
{
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
    static StringWriter output;

    /// <summary>
    /// A start from the given save (none for a fresh one); what the game prints is kept for Printed.
    /// </summary>
    public static void Start(params (string key, object value)[] save)
    {
        File.Delete(Prefs);
        Restart(save);
    }

    public static void Restart(params (string key, object value)[] save)
    {
        output = new StringWriter();
        Console.SetOut(output);
        PlayerPrefs.Open(Prefs);
        foreach ((string key, object value) in save)
        {
            if (value is string text) PlayerPrefs.SetString(key, text);
            else PlayerPrefs.SetInt(key, (int)value);
        }
        PlayerPrefs.Save();
        Scene.Load();
        Engine.Step(0.02f);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    public static string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static T Get<T>(string name) where T : class
    {
        return GameObject.Find(name)?.GetComponent<T>();
    }

    public static string Text(string name) => Get<UILabel>(name).text;

    public static string Slot(int i) => Get<Cs_TopSlot>("inven" + i).tdSlot?.stSpriteName ?? "empty";

    public static bool Open(string panel) => GameObject.Find(panel) != null;

    /// <summary>
    /// A save whose slots hold these levels, the rest empty.
    /// </summary>
    public static (string, object)[] Slots(params int[] levels)
    {
        (string, object)[] save = new (string, object)[15];
        for (int i = 0; i < 15; i++) save[i] = ("inven" + i, i < levels.Length ? levels[i] : 0);
        return save;
    }

    public static (string, object)[] With(this (string, object)[] save, params (string, object)[] more)
    {
        return save.Concat(more).ToArray();
    }

    public static string MinutesAgo(int minutes) => DateTime.Now.AddMinutes(-minutes).ToBinary().ToString();

    public static Cs_Main Main => Cs_Main.instance;
}

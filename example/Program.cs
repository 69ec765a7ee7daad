using System;
using System.Globalization;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Plays the host: loads the scene, runs frames of 0.02 s and takes one typed command a line.
/// </summary>
public static class Program
{
    const float Frame = 0.02f;

    public static void Main(string[] args)
    {
        PlayerPrefs.Open(args.Length > 0 ? args[0] : "playerprefs.txt");
        Scene.Load();
        Engine.Step(Frame);

        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
        if (!Engine.quit) Application.Quit();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;

        switch (words[0])
        {
            case "show":
                Show();
                break;
            case "tap":
                GameObject target = GameObject.Find(words[1]);
                if (target) target.SendMessage("OnClick");
                else Console.WriteLine("no active " + words[1]);
                Engine.Step(Frame);
                break;
            case "drag":
                Drag(Point(words[1]), Point(words[2]));
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame); i > 0; i--)
                    Engine.Step(Frame);
                break;
            case "back":
                Input.back = true;
                Engine.Step(Frame);
                break;
            case "pause":
            case "resume":
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                Engine.Step(Frame);
                break;
            case "quit":
                Application.Quit();
                break;
            case "reset":
                GameObject.Find("Main").GetComponent<Cs_Main>().Reset();
                break;
            case "nofill":
                RewardBasedVideoAd.noFill = words.Length > 1 && words[1] == "on";
                break;
            default:
                Console.WriteLine("commands: show, tap NAME, drag FROM TO, wait SECONDS, back, pause, resume, quit, reset, nofill on|off");
                break;
        }
    }

    /// <summary>
    /// An object's name means the middle of its box; "x,y" is a screen point.
    /// </summary>
    static Vector3 Point(string where)
    {
        string[] xy = where.Split(',');
        if (xy.Length == 2)
            return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        GameObject go = GameObject.Find(where);
        BoxCollider box = go ? go.GetComponent<BoxCollider>() : null;
        return box ? go.transform.position + box.center : go ? go.transform.position : new Vector3(-1, -1);
    }

    /// <summary>
    /// Press on from, move over four frames, release on to.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.mouse = true;
        for (int i = 0; i <= 4; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / 4f);
            Engine.Step(Frame);
        }
        Input.mouse = false;
        Engine.Step(Frame);
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    static void Show()
    {
        Console.WriteLine("Lv " + Text("lbLv") + " | Gold " + Text("lbGold") + " | Dia " + Text("lbDia") + " | Field " + Text("lbField")
            + " | Exp " + Text("lbExp") + " | Price " + Text("lbPrice") + " | " + Text("lbAuto"));

        for (int i = 0; i < 15; i++)
        {
            GameObject slot = GameObject.Find("inven" + i);
            if (!slot) continue;
            Cs_TopSlot top = slot.GetComponent<Cs_TopSlot>();
            Console.WriteLine("  inven" + i + ": " + (top.tdSlot == null ? "empty" : top.GetComponent<UISprite>().spriteName)
                + (top.blWrapping ? " (gift)" : "") + (top.blRunning ? " (on field)" : ""));
        }

        foreach (string name in new[] { "goPnLvUp", "goPnNew", "goPnChance", "goPnAuto", "goPnQuit", "goPnSell", "goPnShop", "goPnComeback", "goPnAchievement" })
        {
            GameObject panel = GameObject.Find(name);
            if (!panel) continue;
            Console.WriteLine("[" + name + "]");
            ShowWidgets(panel.transform);
        }
        if (GameObject.Find("Golden(Clone)")) Console.WriteLine("Golden(Clone) on the field");
    }

    static void ShowWidgets(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            if (!go.activeSelf || go.name == "Black") continue;
            if (go.GetComponent<UILabel>()) Console.WriteLine("  " + go.name + ": " + go.GetComponent<UILabel>().text);
            else if (go.GetComponent<UISprite>()) Console.WriteLine("  " + go.name + ": " + go.GetComponent<UISprite>().spriteName + " fill " + go.GetComponent<UISprite>().fillAmount.ToString("0.##"));
            else if (go.GetComponent<UIButton>()) Console.WriteLine("  " + go.name + (go.GetComponent<UIButton>().isEnabled ? "" : " (disabled)"));
            ShowWidgets(go.transform);
        }
    }
}

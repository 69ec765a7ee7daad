using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: the objects the game's scene file would hold, with their components and the
/// references the inspector would set. Screen 720 x 1280, origin bottom left.
/// </summary>
public static class Scene
{
    static Dictionary<string, object> named = new Dictionary<string, object>();

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        named[name] = go;
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject go = Make(name, parent);
        go.AddComponent<UILabel>().text = text;
        return go;
    }

    static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject go = Make(name, parent, x, y, tag);
        go.AddComponent<UISprite>();
        return go;
    }

    static void Box(GameObject go, float width, float height)
    {
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0);
    }

    static void Pulse(GameObject go, float from, float to)
    {
        TweenScale tween = go.AddComponent<TweenScale>();
        tween.from = new Vector3(from, from, 1);
        tween.to = new Vector3(to, to, 1);
        tween.enabled = false;
    }

    /// <summary>
    /// A closed panel with its backdrop and its widgets: "lb" names are labels, "ui" sprites and
    /// "Btn_" buttons.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, params string[] widgets)
    {
        GameObject panel = Make(name, parent);
        Pulse(panel, 0.5f, 1);
        GameObject black = Sprite("Black", panel);
        TweenAlpha fade = black.AddComponent<TweenAlpha>();
        fade.from = 0;
        fade.enabled = false;
        Cs_Popup popup = panel.AddComponent<Cs_Popup>();
        popup.goPanel = panel;
        popup.goBlack = black;

        foreach (string widget in widgets)
        {
            if (widget.StartsWith("lb")) Label(widget, panel);
            else if (widget.StartsWith("ui")) Sprite(widget, panel);
            else Make(widget, panel).AddComponent<UIButton>();
        }
        panel.SetActive(false);
        return panel;
    }

    static void On(string button, Action callback)
    {
        ((GameObject)named[button]).GetComponent<UIButton>().onClick.Add(new EventDelegate(callback));
    }

    /// <summary>
    /// Sets each public field whose name the scene holds, as the inspector would.
    /// </summary>
    static T Wire<T>(T component) where T : Component
    {
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!named.TryGetValue(field.Name, out object value)) continue;
            if (value is GameObject go && field.FieldType == typeof(Transform)) value = go.transform;
            else if (value is GameObject holder && field.FieldType != typeof(GameObject))
                value = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(field.FieldType).Invoke(holder, null);
            field.SetValue(component, value);
        }
        return component;
    }

    public static void Load()
    {
        Engine.Load();
        named.Clear();

        Make("Camera", tag: "MainCamera").AddComponent<Camera>().orthographic = true;

        GameObject ui = Make("UI Root");
        foreach (string name in new[] { "lbGold", "lbDia", "lbField", "lbLv", "lbExp", "lbPrice" })
            Label(name, ui);
        Pulse((GameObject)named["lbGold"], 1.2f, 1);
        Make("tfGold", ui);
        Sprite("goExp", ui);
        Sprite("uiTimer", ui);
        foreach (string name in new[] { "Btn_BuyTop", "Btn_Auto", "Btn_Achievement", "Btn_Gpgs" })
            Make(name, ui).AddComponent<UIButton>();
        Sprite("uiTimeGage", (GameObject)named["Btn_Auto"]);
        Sprite("uiAd", (GameObject)named["Btn_Auto"]);
        Label("lbAuto", (GameObject)named["Btn_Auto"], "AUTO");

        GameObject field = Make("Field", ui, 360, 760, "Field");
        Box(field, 680, 560);
        Box(Make("Wall", ui, 360, 1060, "Wall"), 720, 40);
        GameObject sell = Sprite("Btn_Sell", ui, 640, 1180);
        Pulse(sell, 1, 1.2f);
        Box(sell, 100, 100);
        named["uiSell"] = sell;
        named["tfField"] = field;

        GameObject lvup = Panel("goPnLvUp", ui, "lbLvupGold", "Btn_CloseLvUp");
        GameObject grid = Make("goPnLvUpGrid", lvup);
        grid.AddComponent<UIGrid>();
        foreach (string name in new[] { "uiLvupSlot", "uiLvupLimit", "uiLvupShop" })
            Sprite(name, grid);
        Panel("goPnNew", ui, "uiNewTop", "lbNewGold", "Btn_CloseNew");
        Panel("goPnChance", ui, "uiChance1", "uiChance2", "Btn_ChanceAd", "Btn_CloseChance");
        Panel("goPnAuto", ui, "lbAutoLv", "lbAutoExp", "uiAuto", "lbAutoNowLv", "lbAutoNowTime", "lbAutoNowGold",
            "lbAutoNextLv", "lbAutoNextTime", "lbAutoNextGold", "Btn_AutoAd", "Btn_CloseAuto");
        Panel("goPnQuit", ui, "Btn_Quit", "Btn_Review", "Btn_CloseQuit");
        Panel("goPnSell", ui, "lbSellGold", "Btn_SellTop", "Btn_CloseSell");
        Panel("goPnShop", ui, "Btn_CloseShop");
        Panel("goPnComeback", ui, "lbComebackGold", "Btn_Comeback");
        List<string> achievements = new List<string>();
        for (int i = 0; i < 5; i++)
            achievements.AddRange(new[] { "lbAchiv" + i + "Lv", "lbAchiv" + i, "uiAchiv" + i, "Btn_Achiv" + i });
        achievements.Add("Btn_CloseAchievement");
        Panel("goPnAchievement", ui, achievements.ToArray());
        for (int i = 0; i < 5; i++)
            named["goBtnAchiv" + i] = named["Btn_Achiv" + i];

        // Prefabs live under a holder that is never active; Instantiate brings copies into the scene.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        GameObject top = Sprite("Top", prefabs);
        top.AddComponent<Rigidbody2D>();
        top.AddComponent<CircleCollider2D>();
        top.AddComponent<Cs_Top>();
        named["pfTop"] = top;
        named["pfAuto"] = Sprite("Auto", prefabs);
        named["pfGolden"] = Sprite("Golden", prefabs);
        ((GameObject)named["pfGolden"]).AddComponent<Cs_Golden>();

        GameObject inventory = Make("Inventory");
        Cs_Inventory inven = inventory.AddComponent<Cs_Inventory>();
        inven.lstInven = new List<GameObject>();
        for (int i = 0; i < 15; i++)
        {
            GameObject slot = Sprite("inven" + i, inventory, 120 + 120 * (i % 5), 380 - 120 * (i / 5), "Inventory");
            Box(slot, 100, 100);
            slot.AddComponent<Cs_TopSlot>();
            inven.lstInven.Add(slot);
        }

        GameObject audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        foreach (string clip in new[] { "acGold", "acPopup", "acBuy", "acOpen", "acMerge", "acDrag0", "acDrag1", "acCrush0", "acCrush1" })
            named[clip] = new AudioClip { name = clip };
        Wire(audio.AddComponent<Cs_Audio>());

        Cs_Ad ad = Make("Ad").AddComponent<Cs_Ad>();
        ad.stId_And_App = "app-id";
        ad.stId_And_Ban = "banner-id";
        ad.stId_And_Rwd = "rewarded-id";
        Cs_Achievement achievement = Wire(Make("Achievement").AddComponent<Cs_Achievement>());
        Wire(Make("Auto").AddComponent<Cs_Auto>());
        Cs_Login login = Make("Login").AddComponent<Cs_Login>();
        Cs_Shop shop = Wire(Make("Shop").AddComponent<Cs_Shop>());
        GameObject cursor = Sprite("Cursor", ui);
        Wire(cursor.AddComponent<Cs_Cursor>());
        Cs_Main main = Wire(Make("Main").AddComponent<Cs_Main>());

        On("Btn_BuyTop", main.BtnBuyTop);
        On("Btn_Auto", main.BtnPanel_Auto);
        On("Btn_Achievement", achievement.BtnAchievement);
        On("Btn_Gpgs", login.BtnAchievement);
        On("Btn_AutoAd", ad.Btn_Auto);
        On("Btn_ChanceAd", ad.Btn_Chance);
        On("Btn_SellTop", shop.BtnSell);
        On("Btn_Comeback", main.BtnComeback);
        On("Btn_Quit", main.BtnQuit);
        On("Btn_Review", main.BtnReview);
        On("Btn_Achiv0", achievement.BtnAchiv0);
        On("Btn_Achiv1", achievement.BtnAchiv1);
        On("Btn_Achiv2", achievement.BtnAchiv2);
        On("Btn_Achiv3", achievement.BtnAchiv3);
        On("Btn_Achiv4", achievement.BtnAchiv4);
        foreach (string panel in new[] { "goPnLvUp", "goPnNew", "goPnChance", "goPnAuto", "goPnQuit", "goPnSell", "goPnShop", "goPnAchievement" })
            On("Btn_Close" + panel.Substring(4), () => main.BtnPanel_Close((GameObject)named[panel]));

        Engine.Loaded();
    }
}

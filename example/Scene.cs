// Stands in for the engine's scene file and prefabs: builds the level's canvas and gives the prefabs
// the scripts load, with blank placeholder art. The tests build the same scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

    // The tools that the example gives, each with a tip in Resources/Tips.xml.
    public static readonly string[] ToolNames = { "冻肉", "画笔", "钥匙", "锤子" };

    /// <summary>
    /// Builds the whole tree without waking anything. The first Engine.Frame then runs Awake for
    /// each script active in the hierarchy, in the order added here (the day picture's
    /// ChangeDayNight, Tools, the three slots, PanelManager, GameSave, GameStart), and all the
    /// Starts after. Night's ChangeDayNight waits until Night is shown.
    /// </summary>
    public static Transform Build()
    {
        // Prefabs go in first: the empty slots below come from Resources.Load, which gives null
        // for a path with no recipe.
        Prefabs();
        Transform panel = new GameObject("Panel").transform;
        // Panel/Mains/Top holds the two pictures and the room buttons; commands name objects by
        // their path from Panel, as in Mains/Top/Day.
        Transform top = Add(Add(panel, "Mains").transform, "Top").transform;
        GameObject day = Add(top, "Day");
        // Night, ToW1N and ToW3N start hidden, so only the day set shows at first.
        GameObject night = Add(top, "Night", false);
        Add(top, "ToW1D");
        Add(top, "ToW3D");
        Add(top, "ToW1N", false);
        Add(top, "ToW3N", false);
        Transform brush = Add(top, "Brush", false).transform;
        Transform drawOut = Add(top, "DrawOut", false).transform;
        // The two calls are wired crosswise: each picture's Draw names the other picture as tar
        // and shares Brush and DrawOut, with drawDay true only on Night's.
        Draw(day, false, night, brush, drawOut);
        Draw(night, true, day, brush, drawOut);
        Add(panel, "Secondary");
        Transform reading = Add(panel, "UsingParent", false).transform;
        Add(panel, "Curtain1Pos").transform.position = new Vector3(-1, 0, 0);
        Add(panel, "Curtain2Pos").transform.position = new Vector3(1, 0, 0);
        GameObject back = Add(panel, "BackToMain");

        Tools tools = Add(panel, "Tools").AddComponent<Tools>();
        Transform content = Add(Add(tools.transform, "Viewport").transform, "Content").transform;
        // Three empty slots under Tools/Viewport/Content, each a fresh copy built from the
        // Tools/EmptyTool recipe.
        for(int i = 0; i < 3; i++)
            Instantiate("Tools/EmptyTool", content);
        tools.readingGlass = Add(tools.transform, "ReadingGlass", false).transform;
        tools.toolName = Add(tools.transform, "ToolName", false).AddComponent<Text>();
        // Any sprite path gives a blank sprite here, so these two are placeholders named after
        // their paths.
        tools.activingIma = Resources.Load<Sprite>("Tools/Activing");
        tools.unactivingIma = Resources.Load<Sprite>("Tools/Unactiving");

        PanelManager pm = panel.gameObject.AddComponent<PanelManager>();
        pm.BackToMain = back;
        pm.usingRoot = reading;
        panel.gameObject.AddComponent<GameSave>();
        // GameStart.Awake copies this into GameStart.level; ReadXml keys each tip by its level
        // attribute followed by its name and language.
        panel.gameObject.AddComponent<GameStart>().levelName = "1";
        return panel;
    }

    static void Prefabs()
    {
        // Keys are folder + "/" + name, as PanelManager.Load asks for them: "load W3 W3D Mains"
        // makes a copy from the "W3/W3D" recipe.
        Dictionary<string, System.Func<GameObject>> p = Resources.prefabs;
        p["Tools/Tool"] = () =>
        {
            GameObject go = Slot("Tool");
            Add(go.transform, "ToolPic");
            return go;
        };
        p["Tools/EmptyTool"] = () => Slot("EmptyTool");
        p["Tools/ToolPic"] = () => Add(null, "ToolPic");
        // The foreach variable is new on each pass, so each recipe builds its own room name.
        foreach(string room in new[] { "W1D", "W1N", "WW1D", "WW1N" })
            p["W1/" + room] = () => Add(null, room);
        p["W1/Curtain1"] = () => Curtain("Curtain1", -3);
        p["W1/Curtain2"] = () => Curtain("Curtain2", 3);
        p["W1/W1Clock"] = () => Clock("W1Clock", true);
        p["W1/W1ClockN"] = () => Clock("W1ClockN", false);
        p["W2/W2D"] = () => Room("W2D", "ToW1D", "ToWW1D");
        p["W3/W3D"] = W3D;
        p["W3/BridgeLock"] = BridgeLock;
        p["W3/W3Drawer"] = () => Room("W3Drawer", "Meat", "熟肉");
        p["W4/W4N"] = W4N;
        p["W4/AngryGirlLightMask"] = () => Clear(Add(null, "AngryGirlLightMask"));
        foreach(string tool in ToolNames)
            p["UsingThings/" + tool] = () => Add(null, tool);
    }

    // A child with a blank image; a root when parent is null.
    static GameObject Add(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Image>();
        // With worldPositionStays false, the local position stays at zero, so a child starts where
        // its parent is.
        go.transform.SetParent(parent, false);
        // Engine.Frame does not wake a hidden object's scripts until the object is active in the
        // hierarchy.
        go.SetActive(active);
        return go;
    }

    // Transparent, for what fades in.
    static GameObject Clear(GameObject go)
    {
        // Alpha 0, so show prints alpha=0 until a tween changes it.
        go.GetComponent<Image>().color = Color.clear;
        return go;
    }

    static GameObject Instantiate(string prefab, Transform parent)
    {
        return Object.Instantiate(Resources.Load<GameObject>(prefab), parent, false);
    }

    static GameObject Slot(string name)
    {
        // OnPointerClick ignores a slot with no child, so an EmptyTool slot does nothing on a
        // click, while a Tool slot has its ToolPic child.
        GameObject go = Add(null, name);
        go.AddComponent<ClickOnTools>();
        return go;
    }

    // A room or page with one thing shown and one hidden.
    static GameObject Room(string name, string shown, string hidden)
    {
        GameObject go = Add(null, name);
        Add(go.transform, shown);
        Add(go.transform, hidden, false);
        return go;
    }

    static void Draw(GameObject picture, bool drawDay, GameObject tar, Transform brush, Transform drawOut)
    {
        ChangeDayNight c = Add(picture.transform, "Draw").AddComponent<ChangeDayNight>();
        c.un = "画笔";
        c.drawDay = drawDay;
        c.tar = tar.transform;
        c.paintingTool = brush;
        c.drawOutThings = drawOut;
    }

    static GameObject Curtain(string name, float x)
    {
        // Hidden and off to the side, at x -3 or 3, against the Curtain1Pos and Curtain2Pos marks
        // at -1 and 1.
        GameObject go = Add(null, name, false);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    static GameObject Clock(string name, bool isDay)
    {
        GameObject go = Add(null, name);
        go.AddComponent<CleanW1N>().isDay = isDay;
        return go;
    }

    static GameObject W3D()
    {
        GameObject room = Room("W3D", "BridgeClick", "BridgeOpen");
        Transform r = room.transform;
        Add(r, "Meat");
        Add(r, "Meat2", false);
        Add(r, "Stove").AddComponent<CookMeat>().step = "FireOn";

        // The chest takes the key and the hammer in any order, each seen by its own target.
        UsingToolCombine chest = Add(r, "Chest").AddComponent<UsingToolCombine>();
        chest.usingToolNames = new List<string> { "钥匙", "锤子" };
        chest.step_Add = "ChestOpen";
        // Unlocked and Broken start hidden and see-through, Gem starts hidden, while Lock, Board
        // and Lid show.
        chest.openTars = new List<GameObject> { Clear(Add(r, "Unlocked", false)), Clear(Add(r, "Broken", false)) };
        chest.closeTars = new List<GameObject> { Add(r, "Lock"), Add(r, "Board") };
        chest.finalOpenTars = new List<GameObject> { Add(r, "Gem", false) };
        chest.finalCloseTars = new List<GameObject> { Add(r, "Lid") };

        // The nail takes the hammer three times, its targets found by path in the room.
        UsingToolCombine nail = Add(r, "Nail").AddComponent<UsingToolCombine>();
        nail.usingToolNames = new List<string> { "锤子", "锤子", "锤子" };
        nail.SameTool = true;
        nail.sceneName = "W3D";
        nail.openTarsPaths = new List<string> { "Nail1", "Nail2", "Nail3" };
        nail.closeTarsPaths = new List<string>();
        nail.finalOpenTarsPaths = new List<string> { "Hole" };
        nail.finalCloseTarsPaths = new List<string> { "Plank" };
        // One empty list serves all four fields, so anything added to one would show in the
        // others; the nail's objects are given only by the paths above.
        nail.openTars = nail.closeTars = nail.finalOpenTars = nail.finalCloseTars = new List<GameObject>();
        foreach(string n in new[] { "Nail1", "Nail2", "Nail3", "Hole" })
            Add(r, n, false);
        Add(r, "Plank");
        return room;
    }

    static GameObject BridgeLock()
    {
        GameObject page = Add(null, "BridgeLock");
        BridgeOpen b = page.AddComponent<BridgeOpen>();
        // Each digit starts as 0; ClickToChangeNum.ChangText parses the text as a number, so the
        // text must stay a single digit, stepping from 9 back to 0.
        b.t1 = Digit(page, "T1");
        b.t2 = Digit(page, "T2");
        b.t3 = Digit(page, "T3");
        b.t4 = Digit(page, "T4");
        b.r = Add(page.transform, "Dial").transform;
        return page;
    }

    static Text Digit(GameObject page, string name)
    {
        Text t = Add(page.transform, name).AddComponent<Text>();
        t.text = "0";
        return t;
    }

    static GameObject W4N()
    {
        GameObject room = Add(null, "W4N");
        AngryGirl girl = Add(room.transform, "Girl").AddComponent<AngryGirl>();
        // Both eye lights start hidden under Girl.
        girl.eyeLight1 = Add(girl.transform, "EyeLight1", false).transform;
        girl.eyeLight2 = Add(girl.transform, "EyeLight2", false).transform;
        return room;
    }
}

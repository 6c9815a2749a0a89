// The start: plays the engine's part. Builds the level's scene, lets the engine run a frame after
// every command, and reads the commands of README.md from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Scene.Build only builds the tree; this first frame is what runs the Awake and Start of the
// scripts in it before any command is read.
Transform panel = Scene.Build();
Engine.Frame();
string line;
while((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if(w.Length == 0)
        continue;
    try
    {
        Console.WriteLine(Run(w));
    }
    catch(Exception e)
    {
        // Frame calls Awake and Start by reflection, so an exception thrown in them arrives
        // wrapped, and the inner one's message is printed. A missing word gives an index error
        // message, and the loop carries on.
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
    // A frame after each command lets objects made or shown by it run Awake and Start before the
    // next command, and steps coroutines and tweens once.
    Engine.Frame();
}

string Run(string[] w)
{
    switch(w[0])
    {
        case "click":
            Transform clicked = panel.Find(w[1]);
            if(clicked == null)
                return "no such object: " + w[1];
            Engine.Click(clicked.gameObject);
            return "clicked " + w[1];
        case "wait":
            // Whole frames of Engine.step: wait 1 runs ceiling(50 - 0.001) = 50 frames, and wait
            // 0.03 runs ceiling(1.499) = 2.
            Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
            return "waited " + w[1] + " s";
        case "show":
            return Show(w[1]);
        case "give":
            Tools.InitTool(w[1], w[2], ToolType.Normal, int.Parse(w[3]), "", "");
            return "gave " + w[1];
        case "step":
            Steps.AddStep(w[1]);
            // Recorded both in the running list and in PlayerPrefs, so the step is still there
            // after the program is started again.
            GameSave.instance.SaveStep(w[1]);
            return "step " + w[1] + " done";
        case "load":
            Transform parent = panel.Find(w[3]);
            if(parent == null)
                return "no such object: " + w[3];
            // Entering a room or page shows it.
            PanelManager.GetInstance().Load(w[1], w[2], parent).SetActive(true);
            return "loaded " + w[3] + "/" + w[2];
        case "read":
            Tools.instance.ReadTool();
            return "reading " + Tools.GetUsingName();
        case "drop":
            Tools.instance.UnUsingTools();
            return "no tool in use";
        default:
            return "unknown command: " + w[0];
    }
}

string Show(string path)
{
    Transform t = panel.Find(path);
    if(t == null)
        return "no such object: " + path;
    Text text = t.GetComponent<Text>();
    // Text wins over the Image that every object built by Scene has; with neither, g is null and
    // alpha prints empty.
    Graphic g = text != null ? text : t.GetComponent<Image>();
    string children = "";
    for(int i = 0; i < t.childCount; i++)
        children += (i > 0 ? "," : "") + t.GetChild(i).name;
    return FormattableString.Invariant($"{path}: active={t.gameObject.activeInHierarchy}")
        + (text != null ? " text=\"" + text.text + "\"" : "")
        + FormattableString.Invariant($" alpha={g?.color.a:0.##} position={t.position} z={t.eulerAngles.z:0.##} scale={t.localScale} children=[{children}]");
}

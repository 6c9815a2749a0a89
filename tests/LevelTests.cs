// The level's jobs and the rules they rest on, run on the example's scene through the stand-in
// engine's frames and clicks, as the program joins the scripts.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the level through its public entry points and checks the scene that results. Each test
/// starts from a freshly built scene, gives tools, and loads room prefabs under Mains or Secondary.
/// It then clicks objects by path, advances engine time, and asserts on what is shown, what was
/// destroyed, the recorded steps and the saved prefs. The constructor clears every pref before the
/// first Start, while a Start called later in a test keeps what that test saved, which is how the
/// save tests check persistence. Helpers such as Lock, Turn, DrawWith, Clean and Cook chain these
/// actions into the level's longer jobs.
/// </summary>
public class LevelTests {

    /// <summary>
    /// Root of the scene built by Start. Every path helper resolves against it, so it is reassigned
    /// on each Start.
    /// </summary>
    Transform panel;

    public LevelTests()
    {
        // Prefs are deleted only here, so a later Start in the same test keeps what the test
        // saved.
        PlayerPrefs.DeleteAll();
        Start();
    }

    // A new start of the example: only the prefs stay.
    void Start()
    {
        Engine.Reset();
        // The selection is static, so it is cleared to stop a tool picked before a restart from
        // carrying over.
        Tools.usingTool = null;
        panel = Scene.Build();
        Engine.Frame();
    }

    /// <summary>
    /// Gives null when nothing is at the path, which the tests use to check that an object was
    /// destroyed.
    /// </summary>
    Transform Find(string path) => panel.Find(path);

    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden if any parent is inactive. A missing
    /// path throws rather than giving false.
    /// </summary>
    bool Shown(string path) => Find(path).gameObject.activeInHierarchy;

    /// <summary>
    /// The path is looked up again on each click, so repeated clicks still reach an object that was
    /// replaced. Passing times = 0 clicks nothing.
    /// </summary>
    void Click(string path, int times = 1)
    {
        for(int i = 0; i < times; i++)
            Engine.Click(Find(path).gameObject);
    }

    /// <summary>
    /// Activates the loaded prefab and runs one frame, so its setup has run before the caller
    /// asserts.
    /// </summary>
    GameObject Load(string folder, string name, string parent)
    {
        GameObject go = PanelManager.GetInstance().Load(folder, name, Find(parent));
        go.SetActive(true);
        Engine.Frame();
        return go;
    }

    /// <summary>
    /// Registers a normal tool whose two name arguments are both name, with times uses.
    /// </summary>
    void Give(string name, int times) => Tools.InitTool(name, name, ToolType.Normal, times, "", "");

    void Pick(string name) => Click("Tools/Viewport/Content/" + name);

    ClickOnTools Slot(string name) => Find("Tools/Viewport/Content/" + name).GetComponent<ClickOnTools>();

    /// <summary>
    /// Sets each of the four wheels by clicking it as many times as its digit, then turns the dial.
    /// For "1245" that is 1, 2, 4 and 5 clicks on T1 to T4.
    /// </summary>
    void Lock(string code, int turns)
    {
        Load("W3", "W3D", "Mains");
        Load("W3", "BridgeLock", "Secondary");
        for(int i = 0; i < 4; i++)
            Click("Secondary/BridgeLock/T" + (i + 1), code[i] - '0');
        Turn(turns);
    }

    /// <summary>
    /// Each dial click is followed by 0.3 s of engine time before the next click.
    /// </summary>
    void Turn(int turns)
    {
        for(int i = 0; i < turns; i++)
        {
            Click("Secondary/BridgeLock/Dial");
            Engine.Run(0.3f);
        }
    }

    /// <summary>
    /// Gives a single use of the tool, applies it to the day picture and runs 2 s so the result is
    /// in place.
    /// </summary>
    void DrawWith(string tool)
    {
        Give(tool, 1);
        Pick(tool);
        Click("Mains/Top/Day/Draw");
        Engine.Run(2);
    }

    // Opens a clock page with both steps done and lets the cleaning run out.
    void Clean(string clock)
    {
        // Both steps are needed for the cleaning to run. With SeedGet alone the clock stays at
        // full scale, as checked further down.
        Steps.AddStep("SeedGet");
        Steps.AddStep("GemGet");
        Load("W1", clock, "Secondary");
        Engine.Run(3);
    }

    /// <summary>
    /// Whether the meat cooks depends on the FireOn step being recorded before this is called.
    /// </summary>
    void Cook()
    {
        Give("冻肉", 1);
        Load("W3", "W3D", "Mains");
        Pick("冻肉");
        Click("Mains/W3D/Stove");
    }

    [Fact]
    public void ToolIsGivenPickedReadAndPutAway()
    {
        Give("钥匙", 2);
        Assert.Equal(3, Find("Tools/Viewport/Content").childCount);
        Pick("钥匙");
        Assert.Equal("钥匙", Tools.GetUsingName());
        Assert.True(Shown("Tools/ReadingGlass"));
        Assert.Equal("Key", Find("Tools/ToolName").GetComponent<Text>().text);
        Tools.instance.ReadTool();
        // Reading starts the shown copy at scale 0, and after 0.7 s it has grown to full size.
        Assert.Equal(0, Find("UsingParent/钥匙").localScale.x);
        Engine.Run(0.7f);
        Assert.Equal(1, Find("UsingParent/钥匙").localScale.x, 3);
        Tools.instance.UnUsingTools();
        Assert.Null(Tools.usingTool);
        Assert.False(Shown("Tools/ReadingGlass"));
    }

    [Fact]
    public void EmptySlotPicksNothingAndFullBarGetsANewSlot()
    {
        Click("Tools/Viewport/Content/EmptyTool");
        Assert.Null(Tools.usingTool);
        // Giving every listed tool overflows the bar. A fourth slot is added and, after 0.2 s, the
        // content sits at y = 2.
        foreach(string tool in Scene.ToolNames)
            Give(tool, 1);
        Engine.Run(0.2f);
        Assert.Equal(4, Find("Tools/Viewport/Content").childCount);
        Assert.Equal(2, Find("Tools/Viewport/Content").position.y, 3);
    }

    [Fact]
    public void SpendingTheLastUseEmptiesTheSlotAndClearsTheSelection()
    {
        Give("锤子", 2);
        Pick("锤子");
        // Each call spends one use, and the slot's child count tracks what is left: 2, then 1,
        // then 0. The last use also drops the selection.
        Tools.DecreaseTool("锤子");
        Assert.Equal(1, Find("Tools/Viewport/Content/锤子").childCount);
        Tools.DecreaseTool("锤子");
        Assert.Equal(0, Find("Tools/Viewport/Content/锤子").childCount);
        Assert.Null(Tools.usingTool);
        Assert.False(Shown("Tools/ReadingGlass"));
    }

    [Fact]
    public void NameTipFollowsTheMachinesLanguage()
    {
        CultureInfo was = CultureInfo.CurrentUICulture;
        try
        {
            // The culture is changed before Start so the scene is built reading it. The finally
            // block restores the culture for the tests that follow.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            Start();
            Give("钥匙", 1);
            Pick("钥匙");
            Assert.Equal("鍵", Find("Tools/ToolName").GetComponent<Text>().text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = was;
        }
    }

    [Fact]
    public void LockOpensTheBridge()
    {
        Lock("1245", 6);
        Assert.Null(Find("Secondary/BridgeLock"));
        Assert.True(Shown("Mains/W3D/BridgeOpen"));
        Assert.Null(Find("Mains/W3D/BridgeClick"));
        Assert.True(Steps.CheckStep("BridgeOn"));
    }

    [Fact]
    public void LockStaysShutOnAWrongAngleOrCodeAndDigitsWrap()
    {
        // With the right code but no dial turns, the bridge stays shut. T4 then goes from 5 to 6
        // and six turns do nothing. Nine more clicks make ten in all, bringing T4 back to 5, so
        // digits wrap after 9 and the bridge opens.
        Lock("1245", 0);
        Assert.False(Shown("Mains/W3D/BridgeOpen"));
        Click("Secondary/BridgeLock/T4");
        Turn(6);
        Assert.False(Shown("Mains/W3D/BridgeOpen"));
        Click("Secondary/BridgeLock/T4", 9);
        Assert.True(Shown("Mains/W3D/BridgeOpen"));
    }

    [Fact]
    public void BrushDrawsTheNight()
    {
        DrawWith("画笔");
        Assert.True(Shown("Mains/Top/Night"));
        Assert.False(Shown("Mains/Top/Day"));
        Assert.True(Shown("Mains/Top/ToW1N") && Shown("Mains/Top/ToW3N"));
        Assert.False(Shown("Mains/Top/ToW1D") || Shown("Mains/Top/ToW3D"));
        Assert.Equal("Night", PlayerPrefs.GetString("DayNight"));
        Assert.Null(Tools.usingTool);
    }

    [Fact]
    public void AnotherToolDrawsNothing()
    {
        DrawWith("钥匙");
        Assert.True(Shown("Mains/Top/Day") && Shown("Mains/Top/ToW1D"));
        Assert.False(Shown("Mains/Top/Night"));
        // A failed drawing leaves the key's single use unspent.
        Assert.Equal(1, Slot("钥匙").useTimes);
    }

    [Fact]
    public void CleaningSwapsTheDayRoom()
    {
        Load("W1", "W1D", "Mains");
        Load("W2", "W2D", "Mains");
        Clean("W1Clock");
        Assert.Null(Find("Mains/W1D"));
        // The cleaned room takes the first child place under Mains.
        Assert.Equal("WW1D", Find("Mains").GetChild(0).name);
        Assert.Null(Find("Mains/W2D/ToW1D"));
        Assert.Null(Find("Mains/Curtain1"));
        Assert.Equal(0, Find("Secondary").childCount);
        Assert.Equal(6, PlayerPrefs.GetInt("W1Clean"));
    }

    [Fact]
    public void AngryGirlSendsBackToW1N()
    {
        // Loading W4N alone starts the sequence. The eye lights show by 0.5 s, and after 3 s more
        // W1N replaces the scene, Top is removed and BackToMain is hidden.
        Load("W4", "W4N", "Mains");
        Engine.Run(0.5f);
        Assert.True(Shown("Mains/W4N/Girl/EyeLight1") && Shown("Mains/W4N/Girl/EyeLight2"));
        Engine.Run(3);
        Assert.Null(Find("Mains/Top"));
        Assert.Equal("W1N", Find("Mains").GetChild(0).name);
        Assert.False(Shown("BackToMain"));
    }

    [Fact]
    public void AngryGirlSendsToWW1NOnceTheNightRoomIsClean()
    {
        // The night clock's cleaning is saved across the restart, so the same send-off now loads
        // WW1N instead of W1N.
        Clean("W1ClockN");
        Start();
        Load("W4", "W4N", "Mains");
        Engine.Run(3);
        Assert.Equal("WW1N", Find("Mains").GetChild(0).name);
        Assert.Null(Find("Mains/W1N"));
    }

    [Fact]
    public void MissingOrDoneStepsLeaveTheRoomsAlone()
    {
        // GemGet is missing, so the clock neither shrinks nor writes W1Clean. With GirlSmoke
        // recorded, W4N leaves Top in place.
        Steps.AddStep("SeedGet");
        Steps.AddStep("GirlSmoke");
        Load("W1", "W1Clock", "Secondary");
        Load("W4", "W4N", "Mains");
        Engine.Run(3);
        Assert.Equal(1, Find("Secondary/W1Clock").localScale.x);
        Assert.Equal(0, PlayerPrefs.GetInt("W1Clean"));
        Assert.NotNull(Find("Mains/Top"));
    }

    [Fact]
    public void CookedMeatShowsOnTheNextLoad()
    {
        Steps.AddStep("FireOn");
        Cook();
        Assert.True(Shown("Mains/W3D/Meat"));
        // Reloading W3D and then the drawer shows the cooked versions, so the cooking outlasts the
        // page it happened on.
        Load("W3", "W3D", "Mains");
        Assert.Null(Find("Mains/W3D/Meat"));
        Assert.True(Shown("Mains/W3D/Meat2"));
        Load("W3", "W3Drawer", "Secondary");
        Assert.Null(Find("Secondary/W3Drawer/Meat"));
        Assert.True(Shown("Secondary/W3Drawer/熟肉"));
    }

    [Fact]
    public void MeatDoesNotCookBeforeTheStep()
    {
        Cook();
        Load("W3", "W3D", "Mains");
        Assert.True(Shown("Mains/W3D/Meat"));
        Assert.False(Shown("Mains/W3D/Meat2"));
    }

    [Fact]
    public void ToolsCombineOnTheChest()
    {
        Give("钥匙", 2);
        Give("锤子", 1);
        Load("W3", "W3D", "Mains");
        Pick("钥匙");
        // Two key clicks unlock the chest and cost one of the two uses. The hammer then breaks it
        // and records ChestOpen.
        Click("Mains/W3D/Chest", 2);
        Assert.True(Shown("Mains/W3D/Unlocked"));
        Assert.Null(Find("Mains/W3D/Lock"));
        Assert.Equal(1, Slot("钥匙").useTimes);
        Pick("锤子");
        Click("Mains/W3D/Chest");
        Assert.True(Shown("Mains/W3D/Broken") && Shown("Mains/W3D/Gem"));
        Assert.Null(Find("Mains/W3D/Board") ?? Find("Mains/W3D/Lid") ?? Find("Mains/W3D/Chest"));
        Assert.True(Steps.CheckStep("ChestOpen"));
    }

    [Fact]
    public void SameToolIsTakenOnceForEachName()
    {
        // With 3 uses, each click shows the next numbered nail. The third click adds the hole and
        // removes both the plank and the Nail target.
        Give("锤子", 3);
        Load("W3", "W3D", "Mains");
        Pick("锤子");
        Click("Mains/W3D/Nail", 2);
        Assert.True(Shown("Mains/W3D/Nail1") && Shown("Mains/W3D/Nail2"));
        Assert.False(Shown("Mains/W3D/Hole"));
        Click("Mains/W3D/Nail");
        Assert.True(Shown("Mains/W3D/Nail3") && Shown("Mains/W3D/Hole"));
        Assert.Null(Find("Mains/W3D/Plank") ?? Find("Mains/W3D/Nail"));
    }

    [Fact]
    public void WaitRunsTheActionAfterItsTime()
    {
        bool ran = false;
        // A 1 s wait has not fired after 0.9 s and has fired by 1.1 s.
        Tools.instance.StartCoroutine(Wait.W(1, () => ran = true));
        Engine.Run(0.9f);
        Assert.False(ran);
        Engine.Run(0.2f);
        Assert.True(ran);
    }

    [Fact]
    public void SavesShowAgainOnANewStart()
    {
        // The bridge and the night are both set before the restart, and each must come back from
        // the saves alone.
        Lock("1245", 6);
        DrawWith("画笔");
        Start();
        Assert.True(Steps.CheckStep("BridgeOn"));
        Assert.True(Shown("Mains/Top/Night") && Shown("Mains/Top/ToW1N"));
        Assert.False(Shown("Mains/Top/Day"));
        Load("W3", "W3D", "Mains");
        Assert.True(Shown("Mains/W3D/BridgeOpen"));
        Assert.Null(Find("Mains/W3D/BridgeClick"));
    }
}

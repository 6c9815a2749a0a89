/*
 * Manages the tool bar. A single Tools instance, stored statically in Awake, owns the slot
 * container ToolRoot and the sprites for active and idle slots, while usingTool holds the slot
 * currently selected. Tools are added into the first empty slot and used by flying their icon to a
 * clicked object and running a callback. They are decremented until their slot is cleared, and
 * other scripts compare GetUsingName against expected names to decide whether a click counts.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Tools : MonoBehaviour {

    public static Tools instance = null;
    public static Transform ToolRoot;
    public static Transform usingTool;
    public Sprite activingIma;
    public Sprite unactivingIma;
    public Transform rightTool;
    public Transform readingGlass;
    int useTimes;
    public Text toolName;
    /// <summary>
    /// Suffix appended to tip keys in ShowToolName; it stays empty for languages other than
    /// Chinese, English and Japanese.
    /// </summary>
    string language = string.Empty;
    void Awake()
    {
        instance = transform.GetComponent<Tools>();
        ToolRoot = transform.Find("Viewport/Content");
    }
    void Start()
    {
        if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            language = "中国";
        }
        else if(Application.systemLanguage == SystemLanguage.English)
        {
            language = "美国";
        }
        else if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            language = "日本";
        }
    }

    static public void InitTool(string name,string spriteName,ToolType t,int times,string combineName,string readName)
    {
        Transform emptyTr = instance.GetEmptyGrid();
        GameObject go = null;
        if(emptyTr != null)
        {
            go = emptyTr.gameObject;
            // A free slot keeps its own GameObject and ClickOnTools; only the ToolPic icon is
            // added as its child, which the sprite assignment below reads as child 0.
            Instantiate(Resources.Load<GameObject>("Tools/ToolPic"), go.transform, false);
        }
        else
        {
            go = Instantiate(Resources.Load<GameObject>("Tools/Tool"), ToolRoot, false);
        }
        // The slot is renamed to the tool name, which GetUsingName, DecreaseTool and ReadTool
        // later look up.
        go.name = name;
        go.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Tools/" + spriteName);
        ClickOnTools c = go.GetComponent<ClickOnTools>();
        c.SetUseTimes(times);
        c.combineName = combineName;
        c.SetToolType(t);
        c.readName = readName;
    }

    /// <summary>
    /// 把工具栏中使用过的工具还原成普通样式
    /// </summary>
    static public void UnactiveToolsIma()
    {
        if(usingTool != null)
        {
            usingTool.GetComponent<Image>().sprite = instance.unactivingIma;
        }
    }

    /// <summary>
    /// Get the name of the using tool.
    /// </summary>
    /// <returns>The using tool name.</returns>
    static public string GetUsingName()
    {
        // Returns an empty string when nothing is selected, so it never equals a non-empty
        // expected tool name.
        if(usingTool == null)
            return string.Empty;
        return usingTool.name;
    }

    /// <summary>
    /// Stops using the current tool.
    /// </summary>
    public void UnUsingTools()
    {
        if(usingTool != null)
        {
            usingTool.GetComponent<Image>().sprite = unactivingIma;
            readingGlass.gameObject.SetActive(false);
            usingTool = null;
        }
    }

    /// <summary>
    /// Decreases the tool.
    /// </summary>
    /// <param name="_name">Name.</param>
    static public void DecreaseTool(string _name)
    {
        // Only direct children of ToolRoot are searched; an unknown name is ignored.
        Transform t = ToolRoot.Find(_name);
        if(t != null)
        {
            t.GetComponent<ClickOnTools>().DecreaseUseTims();
        }
    }

    /// <summary>
    /// 尝试阅读使用中的工具
    /// </summary>
    public void ReadTool()
    {
        if(usingTool == null)
            return;
        //首先关闭其他的工具阅读面板,开启usingParent
        PanelManager.UnLoadUsingTools( false);
        PanelManager.GetInstance().usingRoot.gameObject.SetActive(true);
     
        GameObject go = null;
        //设置阅读面板，通过名字判断
        go = PanelManager.GetInstance().Load("UsingThings", usingTool.name,PanelManager.GetInstance().usingRoot);
        // Killing running tweens first stops an earlier pop-in from fighting the new scale-up from
        // zero.
        go.transform.DOKill();
        go.SetActive(true);
        go.transform.localScale = Vector3.zero;
        go.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 返回一个空的工具槽
    /// </summary>
    /// <returns>The empty grid.</returns>
    public Transform GetEmptyGrid()
    {
        for(int i = 0; i < ToolRoot.childCount; i++)
        {
            Transform tr = ToolRoot.GetChild(i);
            // A slot with no children holds no icon and is treated as free.
            if(tr.childCount == 0)
            {
                return tr;
            }
        }

        // With every slot full, the content is shifted up 2 units and a new EmptyTool slot is
        // appended, so a slot is always returned.
        ToolRoot.DOKill();
        ToolRoot.DOMoveY(ToolRoot.position.y + 2, 0.08f);

        GameObject go = Resources.Load<GameObject>("Tools/EmptyTool");
        return Instantiate(go, ToolRoot, false).transform;

    }

    static public void UseTool(Transform clickTr, float stayTime,System.Action ac)
    {
        instance.readingGlass.gameObject.SetActive(false);
        instance.readingGlass.SetParent(instance.transform);
        Transform rawParent = usingTool;
        string rawName = rawParent.name;
        // If the selected slot has no icon child, nothing moves and the callback never runs.
        if(usingTool.childCount > 0)
        {
            Transform tr = usingTool.GetChild(0);
            tr.SetParent(PanelManager.panel);
            tr.DOMove(clickTr.position, 0.2f).SetEase(Ease.OutQuint).OnKill(() => 
                {
                    // Scaling z to 1 over stayTime acts as a timed pause before the callback.
                    tr.DOScaleZ(1, stayTime).OnKill(() =>
                        {
                            if(ac != null)
                            {
                                ac();
                            }

                            rawParent.GetComponent<ClickOnTools>().useTimes--;
                           
                            ClickOnTools cot = rawParent.GetComponent<ClickOnTools>();
                            // Example: a tool with one use drops to 0, so its icon is destroyed
                            // and it is deselected; with two uses it drops to 1 and the icon
                            // returns to the slot.
                            if(cot.useTimes < 1)
                            {
                                Destroy(tr.gameObject);
                                UnactiveToolsIma();
                                usingTool = null;

                            }
                            else
                            {
                                tr.SetParent(rawParent);
                                rawParent.name = rawName;
                                tr.localPosition = Vector3.zero;
                            }
                        });
                });
            // While the icon is in flight the slot is named Tool, so GetUsingName and name lookups
            // do not match it until the name is restored.
            rawParent.name = "Tool";
        }
    }

    public void ShowToolName(string _name)
    {
        toolName.DOKill();
        toolName.gameObject.SetActive(true);
        toolName.color = Color.clear;
        if(ReadXml.tipsAll == null)
            return;
        // The tip key joins GameStart.level, the tool name and the language suffix.
        toolName.text = ReadXml.tipsAll[GameStart.level + _name + language];
        // Fades in to white over 0.6 seconds, then toward 0.8 alpha over 2 seconds, then hides the
        // label.
        toolName.DOColor(Color.white, 0.6f).OnKill(() => 
            {
                toolName.DOFade(0.8f,2).OnKill(() => 
                    {
                        toolName.gameObject.SetActive(false);
                    });
            });
    }
}

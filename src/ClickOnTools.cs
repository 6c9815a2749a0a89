using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// One slot of the tool bar; it holds a tool while it has the tool's picture as its child.
/// </summary>
public class ClickOnTools : MonoBehaviour, IPointerClickHandler {

    public int useTimes;
    public string combineName;
    public string readName;
    ToolType toolType;

    public void SetUseTimes(int times)
    {
        useTimes = times;
    }

    public void SetToolType(ToolType t)
    {
        toolType = t;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An empty slot has nothing to pick.
        if(transform.childCount == 0)
            return;
        Tools.UnactiveToolsIma();
        Tools.usingTool = transform;
        GetComponent<Image>().sprite = Tools.instance.activingIma;
        Tools.instance.readingGlass.position = transform.position;
        Tools.instance.readingGlass.gameObject.SetActive(true);
        Tools.instance.ShowToolName(name);
    }

    /// <summary>
    /// Spends one use; with none left the picture goes and, if this tool was in use, so does the
    /// selection.
    /// </summary>
    public void DecreaseUseTims()
    {
        useTimes--;
        if(useTimes < 1)
        {
            Destroy(transform.GetChild(0).gameObject);
            if(Tools.usingTool == transform)
                Tools.instance.UnUsingTools();
        }
    }
}

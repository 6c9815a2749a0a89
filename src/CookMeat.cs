/*
 * With the tool named 冻肉 in use once the step is reached, or on Start when startCheck is set and
 * the step is already done, records save paths that swap Meat for 熟肉 in W3Drawer and Meat for
 * Meat2 in W3D; only GameSave records change here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CookMeat : MonoBehaviour, IPointerClickHandler
{

    public string step;
    public bool startCheck;
    public void OnPointerClick(PointerEventData eventData)
    {
        if(Tools.GetUsingName() == "冻肉" && Steps.CheckStep(step))
        {
            GameSave.instance.SaveOpenPath("Secondary/W3Drawer/熟肉");
            GameSave.instance.SaveDeletePath("Secondary/W3Drawer/Meat");
            GameSave.instance.SaveOpenPath("Mains/W3D/Meat2");
            GameSave.instance.SaveDeletePath("Mains/W3D/Meat");
        }
    }

    void Start()
    {
        if(startCheck && Steps.CheckStep(step))
        {
            GameSave.instance.SaveOpenPath("Secondary/W3Drawer/熟肉");
            GameSave.instance.SaveDeletePath("Secondary/W3Drawer/Meat");
            GameSave.instance.SaveOpenPath("Mains/W3D/Meat2");
            GameSave.instance.SaveDeletePath("Mains/W3D/Meat");
        }
    }
}

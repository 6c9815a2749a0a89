/*
 * Lets an object be finished by applying one or more tools in turn. Each click whose selected tool
 * matches an entry in usingToolNames uses up one tool use and applies that entry's open and close
 * targets, both direct references and paths under mainRoot/sceneName. After as many matches as
 * there are names, the step is added, the final targets are applied and this component's
 * GameObject is destroyed.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
public class UsingToolCombine : MonoBehaviour,IPointerClickHandler
{

    public float fadeTime = 0.6f;
    public List<string> usingToolNames;
    public string step_Add;
    public List<GameObject> openTars;
    public List<GameObject> closeTars;
    public List<GameObject> finalOpenTars;
    public List<GameObject> finalCloseTars;

    public string sceneName;
    public List<string> openTarsPaths;
    public List<string> closeTarsPaths;
    public List<string> finalOpenTarsPaths;
    public List<string> finalCloseTarsPaths;

    public bool SameTool;
    public bool NotFade;

    int remainTimes;

    void Start()
    {
        // Counts the uses left, so a list of 3 names triggers the final step on its 3rd match.
        remainTimes = usingToolNames.Count;
    }

    int index = 0;
    public void OnPointerClick(PointerEventData eventData)
    {
        // With SameTool the scan resumes at the number of matches so far, so a list of identical
        // names is consumed one entry per click; without it each click rescans from the first
        // entry and the first matching name wins.
        if(!SameTool)
            index = 0;

        for(int i = index; i < usingToolNames.Count; i++)
        {
            if(string.Equals(Tools.GetUsingName(), usingToolNames[i]))
            {
                // A click whose entry is already shown is ignored without consuming a tool use,
                // which stops a repeated name from counting twice when SameTool is off.
                if(openTars.Count > i && openTars[i].activeInHierarchy)
                    return;
                //真正用时，decreaseUseTimes
                index++;
                Tools.usingTool.GetComponent<ClickOnTools>().DecreaseUseTims();
                if(openTars.Count > i)
                {
                    openTars[i].SetActive(true);
                    // The fade starts from the Image's current alpha; with NotFade the object just
                    // appears as it is.
                    if(!NotFade)
                        openTars[i].GetComponent<Image>().DOFade(1, fadeTime);
                }
                    

                if(closeTars.Count > i)
                    Destroy(closeTars[i]);

                // Path targets are applied only when sceneName is set, and each path must exist
                // under mainRoot.
                if(!string.IsNullOrEmpty(sceneName))
                {
                    if(openTarsPaths.Count > i)
                    {
                        PanelManager.mainRoot.Find(sceneName + "/" + openTarsPaths[i]).gameObject.SetActive(true);
                    }
                    if(closeTarsPaths.Count > i)
                    {
                        Destroy(PanelManager.mainRoot.Find(sceneName + "/" + closeTarsPaths[i]).gameObject);
                    }
                }
                    
                remainTimes--;
                if(remainTimes < 1)
                {
                    if(!string.IsNullOrEmpty(step_Add))
                        Steps.AddStep(step_Add);
                    if(finalOpenTars.Count > 0)
                    {
                        for(int j = 0; j < finalOpenTars.Count; j++)
                        {
                            finalOpenTars[j].SetActive(true);
                        }
                    }
                    if(finalCloseTars.Count > 0)
                    {
                        for(int j = 0; j < finalCloseTars.Count; j++)
                        {
                            Destroy(finalCloseTars[j]);
                        }
                    }
                    if(!string.IsNullOrEmpty(sceneName))
                    {
                        if(finalOpenTarsPaths.Count > 0)
                        {
                            for(int j = 0; j < finalOpenTarsPaths.Count; j++)
                            {
                                PanelManager.mainRoot.Find(sceneName + "/" + finalOpenTarsPaths[j]).gameObject.SetActive(true);
                            }
                        }
                        if(finalCloseTarsPaths.Count > 0)
                        {
                            for(int j = 0; j < finalCloseTarsPaths.Count; j++)
                            {
                                Destroy(PanelManager.mainRoot.Find(sceneName + "/" + finalCloseTarsPaths[j]).gameObject);
                            }
                        }
                    }
                    
                    Destroy(gameObject);
                }
                    
                // Only the first matching entry is used per click.
                break;
            }
            else
                Debug.Log(Tools.GetUsingName() + ":" + usingToolNames[i]);
        }
    }
}

/*
 * Once both the SeedGet and GemGet steps are done, swaps the W1 room for its WW1 version behind a
 * curtain transition. Save paths are first rewritten so travel links point to the WW1 rooms and
 * W1Clean is set to 6. The curtains then close, the old room is replaced, and the curtains reopen
 * and are destroyed. Finally, old save objects are cleared and scenes are unloaded, with isDay
 * choosing the day or night room and clock.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CleanW1N : MonoBehaviour {

    public bool isDay;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(CheckClean());
    }

    IEnumerator CheckClean()
    {

        // The check runs once, 0.1 seconds after Start; if either step is missing nothing happens
        // and it is not retried.
        yield return new WaitForSeconds(0.1f);
        if(Steps.CheckStep("SeedGet") && Steps.CheckStep("GemGet"))
        {
            ChangeSave();
            PanelManager.GetInstance().BackToMain.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            if(isDay)
                PanelManager.pageRoot.Find("W1Clock").localScale = Vector3.zero;
            else
                PanelManager.pageRoot.Find("W1ClockN").localScale = Vector3.zero;
            GameObject curtainL = PanelManager.GetInstance().Load("W1", "Curtain1",PanelManager.mainRoot);
            GameObject curtainR = PanelManager.GetInstance().Load("W1", "Curtain2",PanelManager.mainRoot);
            curtainL.SetActive(true);
            curtainR.SetActive(true);
            Vector3 rawP1 = curtainL.transform.position;
            Vector3 rawP2 = curtainR.transform.position;
            Transform pos1 = PanelManager.panel.Find("Curtain1Pos");
            Transform pos2 = PanelManager.panel.Find("Curtain2Pos");
            // Curtains close by moving to the x of the Curtain1Pos and Curtain2Pos markers in 0.8
            // seconds; the 1-second wait lets them finish.
            curtainL.transform.DOMoveX(pos1.position.x, 0.8f);
            curtainR.transform.DOMoveX(pos2.position.x, 0.8f);
            yield return new WaitForSeconds(1f);
            if(isDay)
            {
                Transform fakeDW1 = PanelManager.mainRoot.Find("W1D");
                if(fakeDW1 != null)
                    Destroy(fakeDW1.gameObject);
                GameObject goD = Instantiate(Resources.Load<GameObject>("W1/WW1D"), PanelManager.mainRoot, false);
                // Instantiate appends (Clone) to the name, so it is reset so the instance can be
                // found by its plain name.
                goD.name = "WW1D";
                goD.transform.SetAsFirstSibling();
            }
            else
            {
                Transform fakeNW1 = PanelManager.mainRoot.Find("W1N");
                if(fakeNW1 != null)
                    Destroy(fakeNW1.gameObject);
                GameObject goD = Instantiate(Resources.Load<GameObject>("W1/WW1N"), PanelManager.mainRoot, false);
                goD.name = "WW1N";
                goD.transform.SetAsFirstSibling();
            }
            // Curtains return to the x positions saved before closing and destroy themselves when
            // the tween ends.
            curtainL.transform.DOMoveX(rawP1.x, 0.8f).OnKill(() => 
                {
                    Destroy(curtainL.gameObject);
                });
            curtainR.transform.DOMoveX(rawP2.x, 0.8f).OnKill(() =>
                {
                    Destroy(curtainR.gameObject);
                });
            yield return new WaitForSeconds(0.6f);
            GameSave.instance.DeletOjs();
            PanelManager.UnLoadScenes(true);
        }
    }

    void ChangeSave()
    {
        GameSave.instance.SaveDeletePath("Mains/W2D/ToW1D");
        GameSave.instance.SaveDeletePath("Mains/W4D/ToW1D");
        GameSave.instance.SaveDeletePath("Mains/W2N/ToW1N");
        GameSave.instance.SaveDeletePath("Mains/W4N/ToW1N");
        GameSave.instance.SaveOpenPath("Mains/W2D/ToWW1D");
        GameSave.instance.SaveOpenPath("Mains/W4D/ToWW1D");
        GameSave.instance.SaveOpenPath("Mains/W2N/ToWW1N");
        GameSave.instance.SaveOpenPath("Mains/W4N/ToWW1N");

        // AngryGirl reads this value to load WW1N instead of W1N.
        PlayerPrefs.SetInt("W1Clean", 6);
    }
}

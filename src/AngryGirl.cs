/*
 * Plays a return to the W1 room unless the GirlSmoke step is done: the eye lights flash, grow and
 * spin for 1.6 seconds, then a mask fades in, and behind it the Top scene is destroyed and a W1
 * room is loaded.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class AngryGirl : MonoBehaviour {

    public Transform eyeLight1;
    public Transform eyeLight2;
    // Use this for initialization
    void Start()
    {
        if(!Steps.CheckStep("GirlSmoke"))
        {
            StartCoroutine(BackToW1());
        }
    }

    IEnumerator BackToW1()
    {
        yield return null;
        PanelManager.GetInstance().BackToMain.SetActive(false);
        Image img1 = eyeLight1.GetComponent<Image>();
        Image img2 = eyeLight2.GetComponent<Image>();

        img1.color = new Color(img1.color.r, img1.color.g, img1.color.b, 0);
        img2.color = new Color(img2.color.r, img2.color.g, img2.color.b, 0);
        img1.gameObject.SetActive(true);
        img2.gameObject.SetActive(true);
        // Four 0.4-second yoyo loops last 1.6 seconds and, being an even count, end back at alpha
        // 0.
        img1.DOFade(1,0.4f).SetLoops(4, LoopType.Yoyo);      
        img2.DOFade(1,0.4f).SetLoops(4, LoopType.Yoyo);

        eyeLight1.localScale = Vector3.one;
        eyeLight2.localScale = Vector3.one;
        eyeLight1.DOScale(new Vector3(3,3,1), 1.6f);

        eyeLight2.DOScale(new Vector3(3,3,1), 1.6f);

        // Two incremental 180-degree loops make one full turn, also finishing at 1.6 seconds.
        eyeLight1.DORotate(new Vector3(0,0,180),0.8f).SetLoops(2, LoopType.Incremental);
        eyeLight2.DORotate(new Vector3(0,0,180),0.8f).SetLoops(2, LoopType.Incremental);
        yield return new WaitForSeconds(1.6f);
        GameObject go = Instantiate(Resources.Load<GameObject>("W4/AngryGirlLightMask"), PanelManager.mainRoot, false);
        go.GetComponent<Image>().DOFade(1, 0.6f).SetLoops(2, LoopType.Yoyo).OnKill(() => 
            {
                Destroy(go);
            });
        // Waiting only the 0.6-second fade-in half of the mask tween swaps scenes while the mask
        // is fully faded in.
        yield return new WaitForSeconds(0.6f);
        Destroy(PanelManager.mainRoot.Find("Top").gameObject);
        GameObject goM = null;
        // CleanW1N sets W1Clean to 6, which selects the WW1N prefab.
        if(PlayerPrefs.GetInt("W1Clean") != 6)
        {
            goM = PanelManager.GetInstance().Load("W1", "W1N", PanelManager.mainRoot);
        }
        else
            goM = PanelManager.GetInstance().Load("W1", "WW1N", PanelManager.mainRoot);
        // First sibling draws behind the rest of mainRoot.
        goM.transform.SetAsFirstSibling();
    }
}

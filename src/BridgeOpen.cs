/*
 * Runs a bridge lock puzzle: four text digits and a rotating part r each get a click component
 * that calls back into CheckKeyCorrect, and the bridge opens once r sits at 90 degrees and the
 * digits read 1, 2, 4, 5.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class BridgeOpen : MonoBehaviour {

    public Text t1;
    public Text t2;
    public Text t3;
    public Text t4;

    public Transform r;
	// Use this for initialization
	void Start () {
        t1.gameObject.AddComponent<BridgeT>().b = this;
        t2.gameObject.AddComponent<BridgeT>().b = this;
        t3.gameObject.AddComponent<BridgeT>().b = this;
        t4.gameObject.AddComponent<BridgeT>().b = this;
        r.gameObject.AddComponent<BridgeRotate>().b = this;
	}
	
    public void CheckKeyCorrect()
    {
        // Accepts a z angle within 2 degrees of 90 rather than requiring an exact float.
        if(Mathf.Abs(r.rotation.eulerAngles.z - 90) < 2 || Mathf.Abs(r.rotation.eulerAngles.z - 90) > 358)
        {
            if(t1.text == "1" && t2.text == "2" && t3.text == "4" && t4.text == "5")
            {
                OpenSucceed();
            }
        }
    }

    void OpenSucceed()
    {
        // Each scene change is paired with a GameSave call so the opened state persists.
        PanelManager.UnLoadScenes(true);
        PanelManager.mainRoot.Find("W3D/BridgeOpen").gameObject.SetActive(true);
        GameSave.instance.SaveOpenPath("Mains/W3D/BridgeOpen");
        Destroy(PanelManager.mainRoot.Find("W3D/BridgeClick").gameObject);
        GameSave.instance.SaveDeletePath("Mains/W3D/BridgeClick");
        Steps.AddStep("BridgeOn");
        GameSave.instance.SaveStep("BridgeOn");
    }
}

/*
 * Switches the world between day and night when clicked with the tool named by un. The tool icon
 * flies to this object, a drawing animation fades in the target image and fades out the parent,
 * and the four travel links under Mains/Top are toggled. The choice is stored in GameSave and the
 * DayNight PlayerPrefs key, and drawDay picks the direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class ChangeDayNight : MonoBehaviour, IPointerClickHandler {


    //当前工具名字
    public string un;
    public bool drawDay;
    public Transform paintingTool;
    public Transform drawOutThings;
    public Transform tar;
    bool drawing;

    public void OnPointerClick(PointerEventData eventData)
    {
        string n = Tools.GetUsingName();
        if(n == un)
        {
            // drawing stays true from the UseTool call until the target image finishes fading in,
            // so repeat clicks in that window are dropped.
            if(drawing)
            {
                Debug.Log("name");
                return;
            }

            drawing = true;
            Tools.UseTool(transform, 0.02f, DoAnimate);
        }
        else
        {
            Debug.Log(n);
        }
    }

    void DoAnimate()
    {
        paintingTool.gameObject.SetActive(true);
        drawOutThings.gameObject.SetActive(true);
        Image outThings = drawOutThings.GetComponent<Image>();
        outThings.color = new Color(outThings.color.r, outThings.color.g, outThings.color.b, 0);
        outThings.DOFade(1, 0.8f).OnKill(() => 
            {
                drawOutThings.gameObject.SetActive(false);
                Image im = tar.GetComponent<Image>();
                im.color = new Color(im.color.r, im.color.g, im.color.b, 0);
                tar.gameObject.SetActive(true);
                im.DOFade(1, 0.2f).OnKill(() => 
                    {
                        drawing = false;
                    });
                Image mIma = transform.parent.GetComponent<Image>();
                mIma.DOFade(0, 0.2f).OnKill(() => 
                    {
                        mIma.gameObject.SetActive(false);
                    });
            });
        // The day or night change starts at once, alongside the 0.8-second fade, not after it.
        if(drawDay)
        {
            ChangeToDay();
        }
        else
            ChangeToNight();
    }

    void ChangeToDay()
    {
        // Four 0.2-second yoyo loops bob the tool up one unit and back, ending where it started
        // after 0.8 seconds.
        paintingTool.DOMoveY(paintingTool.position.y + 1, 0.2f).SetLoops(4, LoopType.Yoyo).OnKill(() => 
            {
                paintingTool.gameObject.SetActive(false);
            });
        SetActive("ToW1D", true);
        SetActive("ToW3D", true);
        SetActive("ToW1N", false);
        SetActive("ToW3N", false);
        // Only the save records of the Day and Night objects change here; the objects themselves
        // are not toggled by this class.
        GameSave.instance.SaveOpenPath("Mains/Top/Day");
        GameSave.instance.SaveSetFalse("Mains/Top/Night");
        PlayerPrefs.SetString("DayNight", "Day");
    }

    void ChangeToNight()
    {
        paintingTool.DORotate(new Vector3(0, 0, -30), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnKill(() => 
            {
                paintingTool.gameObject.SetActive(false);
            });
        SetActive("ToW1D", false);
        SetActive("ToW3D", false);
        SetActive("ToW1N", true);
        SetActive("ToW3N", true);
        GameSave.instance.SaveSetFalse("Mains/Top/Day");
        GameSave.instance.SaveOpenPath("Mains/Top/Night");
        PlayerPrefs.SetString("DayNight", "Night");
    }

    /// <summary>
    /// Looks the link up under PanelManager.panel and records the new state, so a switched-off link
    /// is saved as set false rather than deleted.
    /// </summary>
    void SetActive(string n, bool b)
    {
        string p = "Mains/Top/" + n;
        PanelManager.panel.Find(p).gameObject.SetActive(b);
        if(b)
        {
            GameSave.instance.SaveOpenPath(p);
        }
        else
            GameSave.instance.SaveSetFalse(p);
    }
}

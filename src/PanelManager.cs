using UnityEngine;
/// <summary>
/// On the canvas: the roots of the rooms (Mains), the close-up pages (Secondary) and the tool-reading
/// panels, and what is loaded into them.
/// </summary>
public class PanelManager : MonoBehaviour {

    public static Transform panel;
    public static Transform mainRoot;
    public static Transform pageRoot;
    static PanelManager instance;
    public GameObject BackToMain;
    public Transform usingRoot;

    void Awake()
    {
        instance = this;
        panel = transform;
        mainRoot = transform.Find("Mains");
        pageRoot = transform.Find("Secondary");
    }

    public static PanelManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// The child name of parent, else a new copy of the prefab folder/name placed there; either way
    /// with the saved state applied.
    /// </summary>
    public GameObject Load(string folder, string name, Transform parent)
    {
        Transform tr = parent.Find(name);
        if(tr == null)
        {
            tr = Instantiate(Resources.Load<GameObject>(folder + "/" + name), parent, false).transform;
            tr.name = name;
        }
        GameSave.instance.ApplySave(tr);
        return tr.gameObject;
    }

    public static void UnLoadScenes(bool destroy)
    {
        Close(pageRoot, destroy);
        instance.BackToMain.SetActive(false);
    }

    public static void UnLoadUsingTools(bool destroy)
    {
        Close(instance.usingRoot, destroy);
    }

    static void Close(Transform root, bool destroy)
    {
        for(int i = root.childCount - 1; i >= 0; i--)
        {
            Transform tr = root.GetChild(i);
            if(destroy)
            {
                Destroy(tr.gameObject);
            }
            else
            {
                // A page hidden by scale comes back whole when it is opened again.
                tr.localScale = Vector3.one;
                tr.gameObject.SetActive(false);
            }
        }
    }
}

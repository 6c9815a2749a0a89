using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// On the canvas: what the player changed, by path from the canvas, and the steps done, kept in
/// PlayerPrefs and applied to the scene again on start and to whatever PanelManager loads.
/// </summary>
public class GameSave : MonoBehaviour {

    public static GameSave instance;
    const string Open = "open";
    const string SetFalse = "false";
    const string Delete = "delete";
    // The last save of a path wins, so a picture drawn back and forth keeps only its latest state.
    Dictionary<string, string> states = new Dictionary<string, string>();

    void Awake()
    {
        instance = this;
        foreach(string s in Saved("SaveStates"))
        {
            string[] kv = s.Split('=');
            states[kv[0]] = kv[1];
        }
        Steps.done = new List<string>(Saved("SaveSteps"));
        ApplySave(transform);
    }

    public void SaveOpenPath(string path)
    {
        Save(path, Open);
    }

    public void SaveSetFalse(string path)
    {
        Save(path, SetFalse);
    }

    public void SaveDeletePath(string path)
    {
        Save(path, Delete);
    }

    public void SaveStep(string step)
    {
        List<string> steps = new List<string>(Saved("SaveSteps"));
        if(!steps.Contains(step))
            steps.Add(step);
        PlayerPrefs.SetString("SaveSteps", string.Join(";", steps));
    }

    /// <summary>
    /// Destroys every loaded object whose path is saved as deleted.
    /// </summary>
    public void DeletOjs()
    {
        Apply(transform, Delete);
    }

    public void ApplySave(Transform root)
    {
        Apply(root, null);
    }

    // Applies the saved states under root, or only those of one kind.
    void Apply(Transform root, string only)
    {
        string rootPath = "";
        for(Transform t = root; t != transform; t = t.parent)
            rootPath = t.name + "/" + rootPath;
        foreach(KeyValuePair<string, string> kv in states)
        {
            if(!kv.Key.StartsWith(rootPath) || (only != null && kv.Value != only))
                continue;
            Transform tr = root.Find(kv.Key.Substring(rootPath.Length));
            if(tr == null)
                continue;
            if(kv.Value == Delete)
                Destroy(tr.gameObject);
            else
                tr.gameObject.SetActive(kv.Value == Open);
        }
    }

    void Save(string path, string state)
    {
        states[path] = state;
        List<string> all = new List<string>();
        foreach(KeyValuePair<string, string> kv in states)
            all.Add(kv.Key + "=" + kv.Value);
        PlayerPrefs.SetString("SaveStates", string.Join(";", all));
    }

    string[] Saved(string key)
    {
        return PlayerPrefs.GetString(key).Split(';', System.StringSplitOptions.RemoveEmptyEntries);
    }
}

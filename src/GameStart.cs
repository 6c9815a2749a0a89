using UnityEngine;
/// <summary>
/// The level's start script: names the level and loads the tips before any tool is picked.
/// </summary>
public class GameStart : MonoBehaviour {

    public static string level;
    public string levelName;

    void Awake()
    {
        level = levelName;
        ReadXml.LoadTips();
    }
}

using UnityEngine;
using System.Collections.Generic;
using System.Xml;
/// <summary>
/// The tools' name tips, keyed by level + tool name + language word, from Resources/Tips.
/// </summary>
public static class ReadXml
{
    public static Dictionary<string, string> tipsAll;

    public static void LoadTips()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>("Tips").text);
        tipsAll = new Dictionary<string, string>();
        foreach(XmlElement e in doc.GetElementsByTagName("tip"))
            tipsAll[e.GetAttribute("level") + e.GetAttribute("name") + e.GetAttribute("language")] = e.InnerText;
    }
}

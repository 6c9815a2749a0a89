using UnityEngine;
using UnityEngine.UI;
public static class ClickToChangeNum
{
    /// <summary>
    /// Turns the digit of the object's Text to the next one, 9 back to 0.
    /// </summary>
    public static void ChangText(Transform tr)
    {
        Text t = tr.GetComponent<Text>();
        t.text = ((int.Parse(t.text) + 1) % 10).ToString();
    }
}

/// <summary>
/// The kind of a tool in the bar; handed to ClickOnTools.SetToolType.
/// </summary>
public enum ToolType
{
    Normal
}

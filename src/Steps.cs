using System.Collections.Generic;
/// <summary>
/// The steps done in this level; GameSave fills it from the save when the level starts.
/// </summary>
public static class Steps
{
    public static List<string> done = new List<string>();

    public static void AddStep(string name)
    {
        if(!done.Contains(name))
            done.Add(name);
    }

    public static bool CheckStep(string name)
    {
        return done.Contains(name);
    }
}

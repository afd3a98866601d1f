/*
 * Drives the running game from typed lines: Execute splits a line into words and turns the first
 * word into an EngineHost call, a copy of NGUI's tap or a printout. Show walks the active
 * hierarchy through Print, and Describe adds a few readable facts for each component. Malformed
 * arguments make the parse calls throw, and the exception leaves Execute.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// The typed commands: one a line, as README.md lists them. Each does what the engine, NGUI or the player would;
// `show` prints what is on screen.
public static class Commands
{
    // NGUI's tap: "OnClick" to the object's own scripts, then OnClick(object) to the nearest form above it.
    public static bool Click(GameObject go)
    {
        // An absent or inactive object takes no tap and yields false.
        if (go == null || !go.activeInHierarchy) return false;
        go.SendMessage("OnClick");
        // The walk starts at the tapped object itself, and only the first form found is told.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            BaseUI form = t.GetComponent<BaseUI>();
            if (form != null)
            {
                form.OnClick(go);
                break;
            }
        }
        return true;
    }

    public static bool Click(string path)
    {
        return Click(GameObject.Find(path));
    }

    // Runs one command line; false for quit.
    public static bool Execute(string line, TextWriter output)
    {
        // Runs of spaces and tabs count as one separator; a blank line gives no words and keeps
        // the loop going.
        string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "frames":
                EngineHost.RunFrames(int.Parse(w[1]));
                break;
            case "click":
                if (!Click(w[1])) output.WriteLine("no active object at " + w[1]);
                break;
            case "key":
                // Key names match ignoring case, so "space" gives KeyCode.Space.
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                break;
            case "mouse":
                EngineHost.MousePosition = new Vector3(Number(w[1]), Number(w[2]), 0f);
                // Button 0 goes down on "down" and up on any other word but "drag", which moves
                // the pointer and leaves the button as it was.
                if (w[3] != "drag") EngineHost.SetMouseButton(0, w[3] == "down");
                break;
            case "show":
                Show(w.Length > 1 ? w[1] : null, output);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + w[0]);
                break;
        }
        return true;
    }

    private static float Number(string s)
    {
        // Invariant culture reads "1.5" as one and a half on any machine locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // The active objects under path (or under every root), one a line, with what their components show.
    public static void Show(string path, TextWriter output)
    {
        if (path != null)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) output.WriteLine("no active object at " + path);
            else Print(go.transform, 0, output);
            return;
        }
        // Each recorded root is looked up with a leading slash, so only a top-level object
        // matches; roots that are not present are skipped.
        foreach (string root in Scenes.Roots)
        {
            GameObject go = GameObject.Find("/" + root);
            if (go != null) Print(go.transform, 0, output);
        }
    }

    private static void Print(Transform t, int depth, TextWriter output)
    {
        // An object switched off itself is left out together with its whole subtree.
        if (!t.gameObject.activeSelf) return;
        // Indentation is two spaces per level: a grandchild of the shown object starts with four.
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        foreach (Component c in t.GetComponents<Component>()) Describe(c, line);
        output.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1, output);
    }

    private static void Describe(Component c, StringBuilder line)
    {
        if (c is UILabel)
        {
            if (((UILabel)c).text != "") line.Append(" \"").Append(((UILabel)c).text).Append('"');
        }
        else if (c is UISprite)
        {
            UISprite s = (UISprite)c;
            if (s.spriteName != "") line.Append(" sprite=").Append(s.spriteName);
            // A sprite counts as black only when red, green and blue sum to exactly zero.
            if (s.color.r + s.color.g + s.color.b == 0f) line.Append(" black");
            // Alpha is printed with at most two decimals: 0.333 prints as 0.33.
            if (s.alpha < 1f) line.Append(" alpha=").Append(s.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        }
        else if (c is UISlider)
        {
            line.Append(" value=").Append(((UISlider)c).value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        else if (c is Animation)
        {
            // Every clip name Models has handed out is tested, so several playing clips can all
            // appear on one line.
            foreach (string clip in Models.ClipNames)
            {
                if (((Animation)c).IsPlaying(clip)) line.Append(" playing ").Append(clip);
            }
        }
        else if (c is AudioSource)
        {
            AudioSource a = (AudioSource)c;
            if (a.isPlaying) line.Append(" sound ").Append(a.clip.name).Append(a.mute ? " (muted)" : "");
        }
    }
}

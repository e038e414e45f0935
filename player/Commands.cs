/*
 * Carries out one text command against the running UI. tap and type locate a scene object by its
 * slash path with GameObject.Find, then click its Button or set its InputField text. drum sends a
 * hit, wait advances frames, and show walks each active page's hierarchy printing its texts.
 * Execute's result tells the caller whether to keep reading commands.
 */
using System;
using System.IO;
using System.Globalization;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The user's touches, one command a line: tap, type, drum, wait, show, quit.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command; false when the run must end.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // At most three parts, so the last keeps its spaces: "type Form/Name Ann Lee" gives path
        // "Form/Name" and text "Ann Lee".
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return true;
        if (parts[0] == "tap")
            // A list cell is named "<view> <index>": the path of a tap is the rest of the line.
            parts = line.Trim().Split(' ', 2);
        switch (parts[0])
        {
            case "tap":
                Button button = Find(parts, output)?.GetComponent<Button>();
                // A disabled or non-interactable button is reported as missing, not clicked.
                if (button != null && button.enabled && button.interactable)
                    button.onClick.Invoke();
                else
                    output.WriteLine("no button at " + (parts.Length > 1 ? parts[1] : ""));
                break;
            case "type":
                InputField input = Find(parts, output)?.GetComponent<InputField>();
                if (input != null)
                    input.text = parts.Length > 2 ? parts[2] : string.Empty;
                else
                    output.WriteLine("no input field at " + (parts.Length > 1 ? parts[1] : ""));
                break;
            case "drum":
                BluetoothLEHardwareInterface.SendHit();
                break;
            case "wait":
                Frames.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + parts[0]);
                break;
        }
        // Apart from quit, a command ends the run only when Frames.Quit is set once it returns.
        return !Frames.Quit;
    }

    static GameObject Find(string[] parts, TextWriter output)
    {
        return parts.Length > 1 ? GameObject.Find(parts[1]) : null;
    }

    /// <summary>Prints each active page and the path and text of its active Text and InputField.</summary>
    public static void Show(TextWriter output)
    {
        foreach (TTUIPage page in TTUIPage.ActivePages)
        {
            output.WriteLine("[" + page.GetType().Name + "]");
            Print(page.transform, page.gameObject.name, output);
        }
    }

    static void Print(Transform node, string path, TextWriter output)
    {
        // A node inactive in the hierarchy hides its whole subtree too, so returning here skips
        // every descendant.
        if (!node.gameObject.activeInHierarchy)
            return;
        Text text = node.GetComponent<Text>();
        if (text != null)
            output.WriteLine("  " + path + ": " + text.text);
        InputField input = node.GetComponent<InputField>();
        if (input != null)
            output.WriteLine("  " + path + " [input]: " + input.text);
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            // Paths start with the page object's name and join names with '/', the form tap and
            // type pass to GameObject.Find.
            Print(child, path + "/" + child.name, output);
        }
    }
}

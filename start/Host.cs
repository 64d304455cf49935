using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's actions: wait S, tap [X Y], click NAME, key NAME, screen.
/// </summary>
public static class Host
{
    public static void Do(string line)
    {
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            Act(w, line);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Unknown action: " + line);
        }
    }

    static void Act(string[] w, string line)
    {
        switch (w[0])
        {
            case "wait":
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Engine.Tap(w.Length > 2 ? float.Parse(w[1], CultureInfo.InvariantCulture) : Screen.width / 2f,
                    w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : Screen.height / 2f);
                break;
            case "click":
                Click(string.Join(" ", w.Skip(1)));
                break;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(w[1], true));
                break;
            case "screen":
                Console.Write(ScreenText());
                break;
            default:
                Console.WriteLine("Unknown action: " + line);
                break;
        }
    }

    /// <summary>Presses the active, interactable button of that name, as the event system would.</summary>
    public static bool Click(string name)
    {
        Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name && x.interactable && x.isActiveAndEnabled);
        if (b == null)
        {
            Console.WriteLine("No button to click: " + name);
            return false;
        }
        try
        {
            b.onClick.Invoke();
        }
        catch (Exception e)
        {
            Engine.errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }
        return true;
    }

    /// <summary>Each active panel, text and button, indented under its parent.</summary>
    public static string ScreenText()
    {
        StringBuilder s = new StringBuilder("== screen ==\n");
        foreach (_2dxFX_EnergyBar bar in UnityEngine.Object.FindObjectsOfType<_2dxFX_EnergyBar>())
            s.AppendLine($"{bar.name}: {bar.BarProgress * 100:0}%");
        foreach (RectTransform root in UnityEngine.Object.FindObjectsOfType<RectTransform>().Where(r => r.parent == null))
            Print(root, 0, s);
        return s.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder s)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        TextMeshProUGUI text = t.GetComponent<TextMeshProUGUI>();
        if (t.GetComponent<Button>() != null)
            s.AppendLine(new string(' ', depth * 2) + "[" + t.name + "]" + (t.GetComponent<Button>().interactable ? "" : " (locked)"));
        else if (text != null)
            s.AppendLine(new string(' ', depth * 2) + t.name + ": " + text.text);
        else if (t.childCount > 0)
            s.AppendLine(new string(' ', depth * 2) + t.name);
        else
            return;
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), depth + 1, s);
    }
}

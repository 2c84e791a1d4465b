// The host's part that Unity would do: starts the first scene and runs it frame by frame on pad input
// read from standard input, printing what the screen shows as text (the stand-in for the renderer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        EngineHost.Start("Splash");
        Run(Console.In, Console.Out);
    }

    // Each line: "<frames> [Axis=value ...] [Name ...]", the input held for that many frames,
    // or "click <object name> [slider value]"; the screen is printed after each line
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!EngineHost.quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "click")
            {
                Click(GameObject.Find(words[1]), words.Length > 2 ? words[2] : null);
            }
            else
            {
                Dictionary<string, float> axes = words.Skip(1).Where(w => w.Contains('='))
                    .ToDictionary(w => w.Split('=')[0], w => float.Parse(w.Split('=')[1], CultureInfo.InvariantCulture));
                EngineHost.SetInput(axes, words.Skip(1).Where(w => !w.Contains('=')));
                for (int i = int.Parse(words[0]); i > 0 && !EngineHost.quit; i--)
                    EngineHost.Frame();
            }
            Screen(output);
        }
    }

    // As a mouse does: the pointer enters the button, then clicks it (a slider takes the value clicked)
    static void Click(GameObject target, string value)
    {
        if (target == null)
            return;
        target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
        Slider slider = target.GetComponent<Slider>();
        if (slider != null && value != null)
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable)
            button.onClick.Invoke();
    }

    // The scene's name, then each active Text's content and each active Image's fill, named by their objects
    public static void Screen(TextWriter output)
    {
        output.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>().Where(g => g.enabled))
            output.WriteLine(g is Text t ? g.name + ": " + t.text.Replace("\n", " ") : g.name + ": fill " + ((Image)g).fillAmount.ToString("0.00"));
    }
}

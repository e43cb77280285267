// The start: does Unity's part for Diver. It loads the menu, reads commands from standard input, one a line,
// runs frames, and prints each text that changed and each panel shown or hidden.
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
        // Pointed at a Diver folder under the user's local application data before Host.Start
        // runs, so anything the game stores under persistentDataPath goes there; the Create option
        // makes the base folder if it is missing.
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Diver");
        Console.Write(Host.Start());
        string line;
        // Reading stops at end of input or once Engine.quit is set; blank lines are skipped, which
        // also keeps Command from getting an empty word list.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.Write(Host.Command(line));
        // Input that ends without a quit still gets one, so the game is always quit through the
        // same command.
        if (!Engine.quit) Console.Write(Host.Command("quit"));
    }
}

public static class Host
{
    /// <summary>
    /// Last printout per object, keyed by reference: the Describe string for a Text, "shown" or
    /// "hidden" for a panel; Changes prints only when the new value differs.
    /// </summary>
    static readonly Dictionary<object, string> printed = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// Build index last reported; -1 makes the first Changes print a scene header.
    /// </summary>
    static int scene;
    /// <summary>
    /// Writer for the current command; Command replaces it first, and Tap, Frame, Changes and Show
    /// all write into it.
    /// </summary>
    static StringWriter output;

    // Loads the menu; returns what it printed.
    public static string Start()
    {
        // Clears the engine and both static collections so Start can run again, then registers the
        // builders before loading scene 0; "wait 0" runs exactly one frame and collects the first
        // printout.
        Engine.Reset();
        Scenes.panels.Clear();
        printed.Clear();
        scene = -1;
        Scenes.Register();
        Engine.Load(0);
        return Command("wait 0");
    }

    // Runs one command; returns what it printed.
    public static string Command(string line)
    {
        output = new StringWriter();
        string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = word.Length > 1 ? word[1] : "";
        switch (word[0])
        {
            case "wait":
                // Frames are seconds divided by Engine.FrameTime, rounded, never fewer than one:
                // with a FrameTime of 0.02, wait 1 gives 50 frames and wait 0 gives 1.
                for (int i = 0; i < Math.Max(1, Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Engine.FrameTime)) && !Engine.quit; i++) Frame();
                break;
            case "tap": Tap(name); Frame(); break;
            case "slide": GameObject.Find(name).GetComponent<Slider>().value = float.Parse(word[2], CultureInfo.InvariantCulture); Frame(); break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(name, CultureInfo.InvariantCulture), 0, 0); Frame(); break;
            case "hold": Input.SetButton(name, true); Frame(); break;
            case "release": Input.SetButton(name, false); Frame(); break;
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            default: output.WriteLine("commands: wait S, tap NAME, slide NAME V, tilt X, hold NAME, release NAME, show, quit"); break;
        }
        // Runs after every command, including show and quit, which run no frame of their own.
        Changes();
        return output.ToString();
    }

    static void Frame()
    {
        Engine.Frame();
        Changes();
    }

    /// <summary>
    /// Taps the first active object with that name that has a Button or a click handler; objects
    /// with neither are passed over.
    /// </summary>
    static void Tap(string name)
    {
        foreach (GameObject g in Engine.Objects.Where(g => g.name == name && g.activeInHierarchy))
        {
            Button button = g.GetComponent<Button>();
            IPointerClickHandler handler = g.GetComponent<IPointerClickHandler>();
            // A locked button reports itself and still ends the search, so a second object of the
            // same name is not tried.
            if (button && !button.interactable) output.WriteLine(name + " is locked");
            else if (button) Engine.Guard(button.onClick.Invoke);
            else if (handler != null) Engine.Guard(() => handler.OnPointerClick(new PointerEventData()));
            else continue;
            return;
        }
        output.WriteLine("no active " + name + " to tap");
    }

    static string Path(GameObject g) => g.transform.parent ? g.transform.parent.name + "/" + g.name : g.name;
    /// <summary>
    /// Newlines become " / " so each text fits one line; the colour is added only when r + g + b is
    /// below 3, e.g. red (1, 0, 0) sums to 1 and prints its colour.
    /// </summary>
    static string Describe(Text t) => "\"" + t.text.Replace("\n", " / ") + "\"" + (t.color.r + t.color.g + t.color.b < 3 ? " " + t.color : "");
    /// <summary>
    /// Visible means it still exists, is active in the hierarchy and has alpha above 0.01, taking
    /// CanvasGroup alpha first, then the Image colour alpha, else 1.
    /// </summary>
    static bool Visible(GameObject g) => g && g.activeInHierarchy && (g.GetComponent<CanvasGroup>()?.alpha ?? g.GetComponent<Image>()?.color.a ?? 1) > 0.01f;

    // Prints the scene loaded, each visible text whose content changed and each panel shown or hidden.
    static void Changes()
    {
        // On a new scene every entry is forgotten, so each visible text prints again, and
        // destroyed panels are dropped.
        if (SceneManager.GetActiveScene().buildIndex != scene)
        {
            scene = SceneManager.GetActiveScene().buildIndex;
            printed.Clear();
            Scenes.panels.RemoveAll(p => !p);
            output.WriteLine($"-- scene {scene}");
        }
        foreach (GameObject g in Engine.Objects)
        {
            Text t = g.GetComponent<Text>();
            // A hidden text keeps its entry, so if it comes back unchanged it is not printed
            // again.
            if (!t || !g.activeInHierarchy || t.color.a <= 0.01f) continue;
            string text = Describe(t);
            if (printed.TryGetValue(t, out string before) && before == text) continue;
            printed[t] = text;
            output.WriteLine($"{Time.time,6:0.00}s {Path(g)}: {text}");
        }
        // Iterates a copy because destroyed panels are removed inside the loop, after being
        // reported hidden once.
        foreach (GameObject p in Scenes.panels.ToArray())
        {
            string state = Visible(p) ? "shown" : "hidden";
            if (!printed.TryGetValue(p, out string before) || before != state)
                output.WriteLine($"{Time.time,6:0.00}s {state} {p.name}");
            printed[p] = state;
            if (!p) Scenes.panels.Remove(p);
        }
    }

    // The texts, panels, buttons, sliders, and where the player, rings, birds, diamonds and life orbs are.
    static void Show()
    {
        output.WriteLine($"scene {scene}, {Time.time:0.00}s, time scale {Time.timeScale}");
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Text t = g.GetComponent<Text>();
            if (t && t.color.a > 0.01f) output.WriteLine($"  text {Path(g)}: {Describe(t)}");
            if (g.GetComponent<Button>() is Button b) output.WriteLine($"  button {g.name}{(b.interactable ? "" : " (locked)")}");
            if (g.GetComponent<Image>()?.sprite is Sprite s) output.WriteLine($"  image {Path(g)}: {s.name}");
            if (g.GetComponent<Slider>() is Slider slider) output.WriteLine($"  slider {g.name}: {slider.value:0.##}");
        }
        foreach (GameObject p in Scenes.panels.Where(p => p)) output.WriteLine($"  panel {p.name}: {(Visible(p) ? "shown" : "hidden")}");
        // The player adds turn, health and diving only when it has both an Animator and
        // PlayerHealth; a ring adds which of its arrows are rendered.
        foreach (string tag in new[] { "Player", "Ring", "Bird", "Diamond", "Life" })
            foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
            {
                Vector3 p = g.transform.position;
                string extra = "";
                if (g.GetComponent<Animator>() is Animator a && g.GetComponent<PlayerHealth>() is PlayerHealth h)
                    extra = $" turned {g.transform.eulerAngles.z:0}, health {h.currentHealth}{(a.GetBool("Diving") ? ", diving" : "")}";
                if (g.GetComponent<Ring>() is Ring r && r.leftArrow && r.rightArrow)
                    extra = (r.leftArrow.GetComponent<Renderer>().enabled ? ", arrow left" : "") + (r.rightArrow.GetComponent<Renderer>().enabled ? ", arrow right" : "");
                output.WriteLine($"  {g.name} at ({p.x:0.0}, {p.y:0.0}){extra}");
            }
    }
}

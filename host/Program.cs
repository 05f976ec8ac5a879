/*
 * Drives the game from typed lines instead of a player's input. Main builds and loads the scene
 * through Scene, then hands each line of standard input to Commands.Run, which dispatches on the
 * first word. Every command looks up active objects by name through EngineLoop.Roots, acts on
 * their components directly (invoking a button's onClick, setting a field's text, raising pointer
 * events, moving the mouse) and advances the engine with EngineLoop.RunFrame, so time passes only
 * inside commands. Show prints the active hierarchy as indented text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does what the Unity player does for the game. It builds and loads the scene, runs
/// a first frame, then reads typed commands from standard input, a line each, until it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Scene.Load();
        // Interactive runs are paced to real time; Wait reads this flag before each sleep.
        Commands.Paced = true;
        string line;
        // ReadLine returns null at end of input, which ends the loop; an empty or blank line
        // returns from Run without running a frame.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read the command: " + line);
            }
        }
        // Preferences written during the session are saved once, after input ends.
        PlayerPrefs.Save();
    }
}

/// <summary>
/// The typed commands. Each runs at least one frame; a command that names nothing active says so
/// in one line.
/// </summary>
public static class Commands
{
    /// <summary>When set, wait runs its frames at 60 a second; tests run them unpaced.</summary>
    public static bool Paced;

    public static void Run(string line)
    {
        // Only spaces separate words, so a tab stays inside a word.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // The text after the command word with inner spaces kept, so "click btn Play" gives "btn
        // Play" for names that contain spaces.
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "click": Click(rest); break;
            // The last word is the number and the words between are the name: "hold btnLeft 0.5"
            // holds "btnLeft" for 0.5 seconds.
            case "hold": Hold(Head(w, 1), Number(w[w.Length - 1])); break;
            case "draw": Draw(w.Skip(1).Select(Number).ToArray()); break;
            case "drag": Drag(Head(w, 2), Number(w[w.Length - 2]), Number(w[w.Length - 1])); break;
            case "touch": Touch(w[1], w[2]); break;
            case "move": Move(Head(w, 2), Number(w[w.Length - 2]), Number(w[w.Length - 1])); break;
            // The field name is one word and the text is everything after it: "type InkField 12 5"
            // sets "12 5"; "type InkField" sets an empty text.
            case "type": Type(w[1], rest.Substring(w[1].Length).Trim()); break;
            case "scroll": Scroll(Head(w, 1), Number(w[w.Length - 1])); break;
            case "wait": Wait(Number(w[1])); break;
            // Show also runs a frame, so every command advances the engine at least once.
            case "show": Console.Write(Show(rest)); EngineLoop.RunFrame(); break;
            default: Console.WriteLine("unknown command " + w[0]); EngineLoop.RunFrame(); break;
        }
    }

    /// <summary>
    /// Skips the command word and drops the last tail words: "drag Block 1 2" has four words, takes
    /// 4 - 1 - 2 = 1 and gives "Block". Too few words give an empty name.
    /// </summary>
    static string Head(string[] w, int tail) { return string.Join(" ", w.Skip(1).Take(w.Length - 1 - tail)); }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on every system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Active objects named NAME (or a path from one), the topmost last.</summary>
    public static List<GameObject> FindAll(string name)
    {
        // Splits at the first slash only: "PanelShop/ScrollGold/Viewport" gives "PanelShop" and
        // "ScrollGold/Viewport", and Transform.Find walks the rest as a path.
        string[] parts = name.Split(new[] { '/' }, 2);
        List<GameObject> found = new List<GameObject>();
        // Depth-first, parents before children, roots in EngineLoop.Roots order; Find and Named
        // take the last match in this order.
        foreach (GameObject root in EngineLoop.Roots()) Collect(root, parts[0], found);
        if (parts.Length > 1)
        {
            // A path match counts only if the found child is active in the hierarchy; the first
            // part was already kept only along active chains by Collect.
            found = found.Select(g => g.transform.Find(parts[1])).Where(t => t != null && t.gameObject.activeInHierarchy).Select(t => t.gameObject).ToList();
        }
        return found;
    }

    public static GameObject Find(string name) { return FindAll(name).LastOrDefault(); }

    static void Collect(GameObject g, string name, List<GameObject> found)
    {
        // An inactive object hides its whole subtree, even children that are themselves active.
        if (!g.activeSelf) return;
        if (g.name == name) found.Add(g);
        foreach (Transform child in g.transform) Collect(child.gameObject, name, found);
    }

    static T Named<T>(string name, string what) where T : Component
    {
        // The last match that carries T, so a same-named object without it is passed over; several
        // "btnShop" buttons exist and the last active one is used.
        GameObject g = FindAll(name).LastOrDefault(o => o.GetComponent<T>() != null);
        if (g == null)
        {
            Console.WriteLine("no active " + what + " " + name);
            // The frame still runs on a miss, and null tells the caller to stop.
            EngineLoop.RunFrame();
            return null;
        }
        return g.GetComponent<T>();
    }

    static void Click(string name)
    {
        Button button = Named<Button>(name, "button");
        if (button == null) return;
        // A disabled or non-interactable button is reported but the frame still runs.
        if (!button.enabled || !button.interactable)
        {
            Console.WriteLine(name + " is not enabled");
        }
        else
        {
            // The button is the current selection while its handler runs; Scene wires whole rows
            // of buttons, such as the hundred level tiles, to one handler each.
            EventSystem.current.currentSelectedGameObject = button.gameObject;
            button.onClick.Invoke();
        }
        EngineLoop.RunFrame();
    }

    static void Hold(string name, float seconds)
    {
        EventTrigger trigger = Named<EventTrigger>(name, "object to hold");
        if (trigger == null) return;
        // Pointer down, Wait's frames with the pointer held, then pointer up and one more frame:
        // "hold btnLeft 0.5" runs 30 held frames.
        trigger.Raise(EventTriggerType.PointerDown);
        Wait(seconds);
        trigger.Raise(EventTriggerType.PointerUp);
        EngineLoop.RunFrame();
    }

    static void Draw(float[] xy)
    {
        // Pairs of screen coordinates, one pressed frame each; an odd last number is ignored.
        // "draw 0 0 1 1 2 0" presses at three points, then releases.
        for (int i = 0; i + 1 < xy.Length; i += 2)
        {
            Input.SetMouse(new Vector3(xy[i], xy[i + 1], 0), true);
            EngineLoop.RunFrame();
        }
        // Release where the pointer already is, in one more frame.
        Input.SetMouse(Input.mousePosition, false);
        EngineLoop.RunFrame();
    }

    static void Drag(string name, float x, float y)
    {
        GameObject g = Find(name);
        if (g == null)
        {
            Console.WriteLine("no active object " + name);
            EngineLoop.RunFrame();
            return;
        }
        // Start is the object's screen position, so drag targets are screen coordinates, unlike
        // move, which takes world coordinates.
        Vector3 from = Camera.main.WorldToScreenPoint(g.transform.position);
        Input.SetMouse(from, false);
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        // The dragged object is the mouse target only from the first pressed step until before the
        // release frame.
        EngineLoop.MouseTarget = g;
        // Eleven pressed steps, t = 0, 0.1, ... 1: the first sits on the start point, the last on
        // the target.
        for (int i = 0; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, new Vector3(x, y, from.z), i / 10f), true);
            EngineLoop.RunFrame();
        }
        EngineLoop.RunFrame();
        Input.SetMouse(Input.mousePosition, false);
        EngineLoop.MouseTarget = null;
        EngineLoop.RunFrame();
    }

    /// <summary>A contact between A and B: triggers where either collider is one, else a collision.</summary>
    static void Touch(string a, string b)
    {
        GameObject ga = Find(a), gb = Find(b);
        if (ga == null || gb == null)
        {
            Console.WriteLine("no active object " + (ga == null ? a : b));
            EngineLoop.RunFrame();
            return;
        }
        // An object without a Collider2D counts as not a trigger, so two plain objects collide.
        bool trigger = (ga.GetComponent<Collider2D>()?.isTrigger ?? false) || (gb.GetComponent<Collider2D>()?.isTrigger ?? false);
        if (trigger)
        {
            // Each side receives the other's collider, which is null when the other has none; the
            // stay message is sent, not an enter message.
            EngineLoop.Send(ga, "OnTriggerStay2D", gb.GetComponent<Collider2D>());
            EngineLoop.Send(gb, "OnTriggerStay2D", ga.GetComponent<Collider2D>());
        }
        else
        {
            // Each side gets a Collision2D built from the other object.
            EngineLoop.Send(ga, "OnCollisionEnter2D", new Collision2D(gb));
            EngineLoop.Send(gb, "OnCollisionEnter2D", new Collision2D(ga));
        }
        EngineLoop.RunFrame();
    }

    static void Move(string name, float x, float y)
    {
        GameObject g = Find(name);
        // World coordinates; z is kept so the object stays on its layer in front of the camera.
        if (g == null) Console.WriteLine("no active object " + name);
        else g.transform.position = new Vector3(x, y, g.transform.position.z);
        EngineLoop.RunFrame();
    }

    static void Type(string name, string text)
    {
        InputField field = Named<InputField>(name, "input field");
        if (field == null) return;
        // Setting the text and then raising onEndEdit acts like a user confirming the field;
        // InkField's onEndEdit is wired to SetLimitInk.
        field.text = text;
        field.onEndEdit.Invoke(text);
        EngineLoop.RunFrame();
    }

    static void Scroll(string name, float position)
    {
        ScrollRect scroll = Named<ScrollRect>(name, "scroll view");
        if (scroll == null) return;
        // Scene gives every shop scroll view a scrollbar, so those are moved through the bar's
        // value.
        if (scroll.horizontalScrollbar != null) scroll.horizontalScrollbar.value = position;
        else scroll.horizontalNormalizedPosition = position;
        EngineLoop.RunFrame();
    }

    public static void Wait(float seconds)
    {
        // Sixty frames a second, at least one: 0.5 s gives 30 frames and 0 gives 1.
        int frames = Math.Max(1, (int)Math.Round(seconds * 60));
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames; i++)
        {
            EngineLoop.RunFrame();
            if (Paced)
            {
                // Frame i is due at i * 1000 / 60 ms in integer arithmetic (frame 1 at 16 ms,
                // frame 60 at 1000 ms); when frames run late no sleep happens and none is made up.
                int ahead = (int)(i * 1000 / 60 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }
    }

    /// <summary>The active objects under NAME (all when empty), one a line, with what they show.</summary>
    public static string Show(string name)
    {
        StringBuilder sb = new StringBuilder();
        // An empty name lists every active root; otherwise the FindAll matches.
        IEnumerable<GameObject> tops = name.Length == 0 ? EngineLoop.Roots().Where(g => g.activeSelf) : FindAll(name);
        if (name.Length > 0 && !tops.Any()) sb.AppendLine("no active object " + name);
        foreach (GameObject g in tops) Describe(g, 0, sb);
        return sb.ToString();
    }

    static void Describe(GameObject g, int depth, StringBuilder sb)
    {
        // Two spaces of indent per level of depth.
        sb.Append(' ', depth * 2).Append(g.name);
        foreach (Component c in g.GetComponents<Component>())
        {
            // A component adds at most one tag, from its first matching case; components matching
            // no case add nothing.
            switch (c)
            {
                case Text t: sb.Append(" \"").Append(t.text).Append('"'); break;
                // An image whose sprite has its object's own name is left out; an enabled image
                // with no sprite shows as none.
                case Image i when i.enabled && (i.sprite == null || i.sprite.name != g.name): sb.Append(" image=").Append(SpriteName(i.sprite)); break;
                case SpriteRenderer r: sb.Append(" sprite=").Append(SpriteName(r.sprite)).Append(" at ").Append(g.transform.position); break;
                case Button b: sb.Append(b.enabled ? " [button]" : " [button, not enabled]"); break;
                case InputField f: sb.Append(" [input \"").Append(f.text).Append("\"]"); break;
                case ScrollRect s: sb.Append(" scroll=").Append(s.horizontalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture)); break;
                // Audio appears only while playing, with its clip name.
                case AudioSource a when a.isPlaying: sb.Append(" plays ").Append(a.clip.name).Append(a.mute ? " (muted)" : ""); break;
                // The animation on track 0, empty when nothing plays there.
                case SkeletonAnimation s: sb.Append(" spine=").Append(s.AnimationState.GetCurrent(0)?.AnimationName); break;
                case LineRenderer l: sb.Append(" line of ").Append(l.positionCount).Append(" points"); break;
            }
        }
        sb.AppendLine();
        foreach (Transform child in g.transform)
        {
            // Only children active in themselves are described, so hidden panels and their
            // contents are left out.
            if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, sb);
        }
    }

    static string SpriteName(Sprite s)
    {
        if (s == null) return "none";
        // A sprite with an empty name shows by texture size, e.g. "picture 64x64".
        return s.name.Length > 0 ? s.name : "picture " + s.texture.width + "x" + s.texture.height;
    }
}

/*
 * Runs the game headless from a script of player actions. Main reads a screen size and a language
 * from the arguments, has Scene build the scene, runs one frame, then hands each line of standard
 * input to Act until the input ends. Act turns a line into a pointer press, tap, scroll, level
 * load, wait, pause or screen dump, and runs a frame after each action that changes the scene.
 * Screen walks Engine.Objects from each parentless object down through Describe and ChildrenOf,
 * printing one indented line per active object.
 */
using System;
using System.Globalization;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scene, then reads the player's actions from standard input, one a
/// line, until the input ends. Arguments: a screen size such as 1024x768, and a language such as vi.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int width = 1280, height = 720;
        string language = "en";
        foreach (string arg in args)
        {
            // An argument counts as a size only if splitting on 'x' gives exactly two integers:
            // "1024x768" sets 1024 by 768, while "vi" or "800x600x2" becomes the language. A later
            // argument overrides an earlier one of the same kind.
            string[] size = arg.Split('x');
            if (size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h))
            {
                width = w;
                height = h;
            }
            else
            {
                language = arg;
            }
        }
        // The scene is built and one frame run before any input is read, so the first action
        // already finds every object.
        Scene.Build(width, height, language);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Console.Write prints nothing for null, which Act returns for most actions.
                Console.Write(Act(line));
            }
            catch (Exception e)
            {
                // Unity logs an exception in a script and goes on with the next event.
                Console.WriteLine(e);
            }
        }
        // Reached when ReadLine gives null at the end of the input.
        Engine.Quit();
    }

    /// <summary>Carries out one action; gives back what it prints, or null.</summary>
    public static string Act(string line)
    {
        // Empty entries are dropped, so "press  10   20" still gives three words.
        string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # return before any frame runs.
        if (word.Length == 0 || word[0].StartsWith("#"))
            return null;
        // A word that fails to parse leaves its slot at 0, so "press a 5" presses at (0, 5).
        // Invariant culture keeps "0.5" meaning one half whatever the machine's locale.
        float[] number = new float[word.Length - 1];
        for (int i = 1; i < word.Length; i++)
            float.TryParse(word[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number[i - 1]);
        switch (word[0])
        {
            // Each guard checks the argument count; a line with the wrong count falls through to
            // the default "can't read" reply.
            case "tap" when word.Length == 2:
                return Tap(word[1]);
            case "press" when number.Length == 2:
                Input.Press(new Vector3(number[0], number[1]));
                break;
            case "move" when number.Length == 2:
                Input.Move(new Vector3(number[0], number[1]));
                break;
            case "release" when number.Length == 2:
                Input.Release(new Vector3(number[0], number[1]));
                break;
            case "scroll" when number.Length == 1:
                ScrollRect scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
                if (scroll == null)
                    return "no scroll view is shown\n";
                scroll.horizontalNormalizedPosition = number[0];
                break;
            // Both numbers must lie from 1 to the count of chapters or of that chapter's levels,
            // else the default case answers. The casts truncate, so "level 1 2.9" loads chapter 1
            // level 2.
            case "level" when number.Length == 2 && number[0] >= 1 && number[0] <= GlobalVar.chapters.Length
                && number[1] >= 1 && number[1] <= GlobalVar.chapters[(int)number[0] - 1].lv.Length:
                Scene.LoadLevel((int)number[0], (int)number[1]);
                break;
            // Wait, pause and resume return here and skip the extra frame that the other actions
            // get below.
            case "wait" when number.Length == 1:
                Engine.Wait(number[0]);
                return null;
            case "pause":
                Engine.Pause(true);
                return null;
            case "resume":
                Engine.Pause(false);
                return null;
            case "screen":
                return Screen();
            default:
                return "can't read: " + line + "\n";
        }
        // One frame after each press, move, release, scroll or level load lets its effects show
        // before the next line is read.
        Engine.Frame();
        return null;
    }

    /// <summary>
    /// Looks the name up among active objects, fires the PointerDown entries of its EventTrigger,
    /// then the onClick of its Button if interactable, then runs one frame. ToArray iterates over a
    /// copy, so a callback that changes the trigger list does not break the loop.
    /// </summary>
    static string Tap(string name)
    {
        GameObject target = Scene.Find(name);
        if (target == null)
            return "nothing called " + name + " is shown\n";
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        if (trigger != null)
            foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
                if (entry.eventID == EventTriggerType.PointerDown)
                    entry.callback.Invoke(new PointerEventData());
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable)
            button.onClick.Invoke();
        Engine.Frame();
        return null;
    }

    /// <summary>Every active object, indented under its parent, with what it shows.</summary>
    static string Screen()
    {
        StringBuilder text = new StringBuilder();
        // Only parentless objects start a walk; every other object is printed by its parent's
        // Describe.
        foreach (GameObject g in Engine.Objects)
            if (g.transform.parent == null)
                Describe(g, 0, text);
        return text.ToString();
    }

    static void Describe(GameObject g, int depth, StringBuilder text)
    {
        // Returning here also hides the whole subtree, since children are only reached from their
        // parent's call.
        if (!g.activeSelf)
            return;
        text.Append(' ', depth * 2).Append(g.name);
        RectTransform rect = g.GetComponent<RectTransform>();
        // Position and scale are printed only when they differ from zero and one, to keep most
        // lines short.
        if (rect.anchoredPosition != Vector2.zero)
            text.Append(" at ").Append(rect.anchoredPosition);
        if (rect.localScale != Vector3.one)
            text.Append(" scale ").Append(rect.localScale);
        foreach (Component c in g.GetComponents<Component>())
        {
            // The first matching case prints; an interactable Button matches no case, so only
            // disabled buttons are marked.
            switch (c)
            {
                case Text t:
                    text.Append($" text \"{t.text}\" {t.color} {t.font?.name ?? "no font"} {t.fontStyle}");
                    break;
                case Image i:
                    text.Append(" image ").Append(i.sprite == null ? "none" : $"\"{i.sprite.name}\" {i.sprite.rect.width}x{i.sprite.rect.height}");
                    if (i.color.a < 1)
                        text.Append(" ").Append(i.color);
                    break;
                case Button b when !b.interactable:
                    text.Append(" (not interactable)");
                    break;
                case ScrollRect s:
                    text.Append(" scroll ").Append(s.horizontalNormalizedPosition.ToString("0.###", CultureInfo.InvariantCulture));
                    break;
                case Scrollbar s:
                    text.Append(" scrollbar ").Append(s.value.ToString("0.###", CultureInfo.InvariantCulture));
                    break;
                case Animator a:
                    text.Append(" animator state \"").Append(a.state).Append('"');
                    break;
                case DOTweenAnimation a:
                    text.Append($" tween {a.id} {(a.isPlaying ? "playing" : "paused")}");
                    break;
                case AudioSource a:
                    text.Append(a.mute ? " audio muted" : " audio on").Append(a.isPlaying ? " playing" : "");
                    break;
                case Camera cam:
                    text.Append(" camera size ").Append(cam.orthographicSize.ToString("0.###", CultureInfo.InvariantCulture));
                    break;
                case CanvasScaler s:
                    text.Append(" match ").Append(s.matchWidthOrHeight);
                    break;
                case MoveableObj m:
                    text.Append($" piece origin {m.originPostion} angle {m.originAngel.z} layer {m.originLayer} extra flags {m.isIncreaseCorrExtraPercent.Length}");
                    break;
            }
        }
        text.Append('\n');
        foreach (GameObject child in ChildrenOf(g))
            Describe(child, depth + 1, text);
    }

    /// <summary>
    /// Scans every object for each parent, so a dump of n objects takes on the order of n squared
    /// checks.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> ChildrenOf(GameObject g)
    {
        foreach (GameObject o in Engine.Objects)
            if (o.transform.parent == g.transform)
                yield return o;
    }
}

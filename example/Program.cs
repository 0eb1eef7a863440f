/*
 * Reads console commands line by line and drives the game through FrameLoop, after loading
 * EntryScene and playing its first frame. The wait command advances time and show prints the
 * active objects. The click, press and release commands go through Player.Touch, which acts inside
 * the next frame. A touch that changes the scene gets one more frame, so the new scene has started
 * before the next command is read.
 */
using System;
using System.Globalization;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;

// The start: loads EntryScene, then plays the player's typed commands through the frame loop.
Scenes.Register();
FrameLoop.Launch("EntryScene");
FrameLoop.Step();
Console.WriteLine("commands: wait S | click NAME | press NAME | release NAME | show | quit");
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits into at most two parts, so a name may hold spaces: "click Start Button" gives "click"
    // and "Start Button". A blank line gives no words, and FirstOrDefault then yields null.
    var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    string name = words.Length > 1 ? words[1].Trim() : "";
    switch (words.FirstOrDefault())
    {
        case null:
            break;
        case "quit":
            return;
        case "wait":
            // Invariant culture, so "1.5" parses the same under any locale.
            if (float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                FrameLoop.Run(seconds);
            }
            else
            {
                Console.WriteLine("wait takes seconds, e.g. wait 1.5");
            }
            break;
        case "show":
            Player.Show();
            break;
        case "click":
        case "press":
        case "release":
            if (!Player.Touch(words[0], name))
            {
                Console.WriteLine("no active " + (words[0] == "click" ? "interactable button" : "finger button") + " named '" + name + "'");
            }
            break;
        default:
            Console.WriteLine("unknown command: " + words[0]);
            break;
    }
}

/// <summary>
/// A player's touches and eyes: what the engine's event system and screen would do.
/// </summary>
public static class Player
{
    // Clicks the active Button, or presses or releases the FingerButton, in the next frame, then
    // plays the first frame of the scene that it loads.
    public static bool Touch(string action, string name)
    {
        string scene = FrameLoop.SceneName;
        bool touched = false;
        // The delegate runs during this step. The captured touched flag is set only when a
        // matching component is found, so an unknown name or a non-interactable button returns
        // false.
        FrameLoop.Step(delegate
        {
            var target = GameObject.Find(name);
            var button = target?.GetComponent<Button>();
            var finger = target?.GetComponent<FingerButton>();
            if (action == "click" && button != null && button.interactable)
            {
                button.onClick.Invoke();
            }
            else if (action == "press" && finger != null)
            {
                finger.OnButtonPress();
            }
            else if (action == "release" && finger != null)
            {
                finger.OnButtonRelease();
            }
            else
            {
                return;
            }
            touched = true;
        });
        // LoadScene takes effect at the end of the frame, so a changed name means the touch loaded
        // a scene; one more step plays its first frame.
        if (FrameLoop.SceneName != scene)
        {
            FrameLoop.Step();
        }
        return touched;
    }

    // Each active object: name, position, and its text or sprite.
    public static void Show()
    {
        Console.WriteLine("scene " + FrameLoop.SceneName + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        foreach (var gameObject in FrameLoop.Objects.Where(gameObject => gameObject.activeInHierarchy))
        {
            var position = gameObject.transform.position;
            var text = gameObject.GetComponent<Text>();
            // A SpriteRenderer's sprite comes first, then an Image's; text, when present, is
            // printed instead.
            var sprite = gameObject.GetComponent<SpriteRenderer>()?.sprite ?? gameObject.GetComponent<Image>()?.sprite;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0,-22} {1,6:0.00} {2,6:0.00}  {3}",
                gameObject.name, position.x, position.y, text != null ? "\"" + text.text + "\"" : sprite?.name));
        }
    }
}

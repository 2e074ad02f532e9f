// The start: does the engine's part. Registers the scenes, loads Intro, then runs the player's
// commands, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scenes go in first, because LoadScene throws for a name that has no builder.
        Scenes.Register();
        SceneManager.LoadScene("Intro");
        // LoadScene only queues the scene. This first frame ends by building Intro and waking its
        // objects, so the first command already sees them.
        Engine.Step();
        // Stops when the game sets Quit or when ReadLine gives null at the end of the input. A
        // failing command only prints its message and the loop goes on.
        for (string line; !Engine.Quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {e.Message}");
            }
        }
    }

    public static void Execute(string line)
    {
        // At most two parts, so a name may hold spaces: "click Play Object" gives the command
        // "click" and the name "Play Object". A blank line gives no parts and returns below.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "wait":
                // Wait runs its own frames and returns without the extra Step: "wait 1.5" runs 75
                // frames of 0.02 s. A missing or malformed number throws, and Main prints it.
                Engine.Run(float.Parse(name, CultureInfo.InvariantCulture));
                return;
            case "tap":
                Input.Tap();
                break;
            case "back":
                Input.Press(KeyCode.Escape);
                break;
            case "click":
                Find<Button>(name)?.onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(name);
                if (toggle != null) toggle.isOn = !toggle.isOn;
                break;
            case "look":
                foreach (GameObject root in Engine.Objects.Where(go => go.transform.parent == null))
                    Look(root.transform, "");
                return;
            default:
                Console.WriteLine($"unknown command '{words[0]}': wait S, tap, click NAME, toggle NAME, back, look");
                return;
        }
        // Each acting command ends with one frame, so Update sees a tap or key before the input is
        // released.
        Engine.Step();
    }

    static T Find<T>(string name) where T : Component
    {
        // Takes the first active object of that name that has a T, so an inactive object, or one
        // without a T, under the same name is passed over.
        T found = Engine.Objects.Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (found == null)
            Console.WriteLine($"no active {typeof(T).Name} named '{name}'");
        return found;
    }

    // Prints each active object that shows something, by path, with its text, sprite and z angle.
    static void Look(Transform transform, string path)
    {
        // The walk stops at an inactive object, so nothing below it prints. Paths join names with
        // "/", as in "Lobby/MainPanel/PlayObject [button]".
        if (!transform.gameObject.activeSelf)
            return;
        path += transform.name;
        Text text = transform.GetComponent<Text>();
        Image image = transform.GetComponent<Image>();
        Toggle toggle = transform.GetComponent<Toggle>();
        AudioSource audio = transform.GetComponent<AudioSource>();
        string shown = (text != null ? $" \"{text.text?.Replace("\n", " ")}\"" : "")
            + (image != null ? " image" + (image.sprite != null ? $" {image.sprite.name}" : "") : "")
            + (transform.GetComponent<Button>() != null ? " [button]" : "")
            + (toggle != null ? (toggle.isOn ? " [on]" : " [off]") : "")
            + (audio != null ? (audio.isPlaying ? " playing" : " stopped") : "")
            + (transform.localEulerAngles.z != 0 ? $" z={transform.localEulerAngles.z:0.#}" : "");
        // Objects with nothing to show are not printed, but their children are still walked.
        if (shown != "")
            Console.WriteLine(path + shown);
        for (int i = 0; i < transform.childCount; i++)
            Look(transform.GetChild(i), path + "/");
    }
}

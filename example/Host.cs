/*
 * Drives the game from text input. The constructor clears the engine, registers the scene
 * builders, loads MainMenu and plays its first frames. Main then prints the screen and feeds each
 * input line to Do until Done is set or input ends. Do parses one command, acts on live objects
 * found through Engine.Objects, plays one more frame unless a quit was asked, and answers with
 * Screen. Screen reports and then clears the sounds and triggers gathered since its previous call,
 * so each printout shows only what happened in between.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine host's part: registers a builder for each scene, loads "MainMenu", runs frames
/// of 0.02 s and turns typed commands into clicks, keys and waiting.
/// </summary>
public class Host
{
    public const float Frame = 0.02f;

    public bool Done { get; private set; }

    public Host()
    {
        // Reset must come first because the engine's lists are static, so a second Host would
        // otherwise inherit the previous game's objects, routines and pending destroys.
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // Plays the first frames so the menu's scripts have started before Main prints the first
        // screen.
        Step();
    }

    public static void Main()
    {
        Host host = new Host();
        Console.WriteLine(host.Screen());
        string line;
        while (!host.Done && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(host.Do(line));
        }
        // Covers input that ends without a quit command; Quit's Done guard makes this a no-op when
        // Do already ended the game.
        host.Quit();
    }

    /// <summary>
    /// Runs one command and a frame after it, and returns the screen.
    /// </summary>
    public string Do(string line)
    {
        // Empty words are dropped and the argument is all words after the first, rejoined with one
        // space, so "click  Main   Menu" looks for the label "Main Menu".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = string.Join(" ", words.Skip(1));
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    // Only active buttons are searched, in object creation order, and the first
                    // exact label match wins.
                    Button button = Buttons().FirstOrDefault(b => Label(b) == arg);
                    if (button == null)
                    {
                        return "no button " + arg;
                    }
                    button.onClick.Invoke();
                    break;
                case "key":
                    // Key names parse case-insensitively, so "key space" gives KeyCode.Space; an
                    // unknown name throws ArgumentException, which the catch below turns into
                    // "cannot read".
                    Input.Press(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "hold":
                    Input.Hold(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "release":
                    Input.Release(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "scroll":
                    Input.Scroll(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "slide":
                    // Unlike the other commands, slide reads the object name from words[1] and the
                    // value from words[2], so the name is one word; a missing word throws
                    // IndexOutOfRangeException, caught below.
                    Slider slider = Engine.Objects.Where(o => o.activeInHierarchy && o.name == words[1]).Select(o => o.GetComponent<Slider>()).FirstOrDefault(s => s != null);
                    if (slider == null)
                    {
                        return "no slider " + words[1];
                    }
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "wait":
                    // Plays whole frames until less than half a frame is left, rounding to the
                    // nearest frame: "wait 0.1" steps at 0.1, 0.08, 0.06, 0.04 and 0.02, five
                    // frames, then stops near 0. Zero or a negative time plays none, and Do still
                    // plays its usual frame afterwards.
                    for (float t = float.Parse(arg, CultureInfo.InvariantCulture); t > Frame / 2; t -= Frame)
                    {
                        Step();
                    }
                    break;
                case "scene":
                    if (!SceneManager.IsRegistered(arg))
                    {
                        return "no scene " + arg;
                    }
                    SceneManager.LoadScene(arg);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Only parse and index errors become this reply; other exception types are not caught
            // here.
            return "cannot read: " + line;
        }
        // A quit asked by the command skips the frame, so no Update runs after it; a quit asked
        // during the frame is caught by the second check.
        if (!Application.quitRequested)
        {
            Step();
        }
        if (Application.quitRequested)
        {
            Quit();
            return "bye";
        }
        return Screen();
    }

    /// <summary>
    /// Ends the game once: OnApplicationQuit runs on every live behaviour.
    /// </summary>
    public void Quit()
    {
        if (!Done)
        {
            Done = true;
            Engine.Quit();
        }
    }

    // A frame that loads a scene is followed by one more, so the scene's objects have started.
    static void Step()
    {
        if (Engine.Step(Frame))
        {
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// Recomputed on each call, so Do and Screen see the buttons active in the current frame.
    /// </summary>
    static Button[] Buttons() =>
        Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>()).Where(b => b != null).ToArray();

    /// <summary>
    /// The label is the first TMP_Text on the button or below it, depth first; a button without
    /// one, such as a map tile, is shown by its object name, e.g. "Tile 1".
    /// </summary>
    static string Label(Button button) => button.GetComponentInChildren<TMP_Text>()?.text ?? button.gameObject.name;

    /// <summary>
    /// Walks up the parents until one has a Button; the implicit bool test ends the recursion above
    /// the root, where parent is null.
    /// </summary>
    static bool InButton(Transform t) => t && (t.gameObject.GetComponent<Button>() != null || InButton(t.parent));

    /// <summary>
    /// The open scenes, every active text (with its colour when not white), the buttons, the
    /// element selector, the sounds and triggers since the last screen, and the volumes.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + string.Join(" + ", SceneManager.openScenes) + " ==\n");
        // Texts under a button are skipped because they already appear as that button's label.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && !InButton(o.transform)))
        {
            TMP_Text text = o.GetComponent<TMP_Text>();
            // Empty texts are skipped, such as an event's Result text before a choice fills it.
            if (text != null && text.text != "")
            {
                screen.AppendLine(text.text + (text.color.Equals(Color.white) ? "" : "  " + text.color));
            }
        }
        screen.AppendLine("buttons: " + string.Join(" ", Buttons().Select(b =>
            "[" + Label(b) + (b.GetComponent<Image>() is Image image && !image.color.Equals(Color.white) ? " " + image.color : "") + "]")));
        GameObject controller = GameObject.FindWithTag("GameController");
        if (controller)
        {
            // Only the battle scene tags an object GameController, so this line appears only
            // there.
            screen.AppendLine("element: " + controller.GetComponent<Battle>().MagicSelector.GetComponent<SpriteRenderer>().sprite.name);
        }
        screen.AppendLine("sounds: " + string.Join(", ", AudioSource.started) + "; triggers: " + string.Join(", ", Animator.triggers));
        // The "0.##" format prints 1 as "1" and 0.5 as "0.5".
        screen.Append($"volume: SFX {Constants.SFXVolume:0.##}, BGM {Constants.BGMVolume:0.##}");
        AudioSource.started.Clear();
        Animator.triggers.Clear();
        return screen.ToString();
    }
}

// The host program: it does the engine's part for the game scripts. It creates the scene's root
// objects, runs frames at a steady rate and reads commands on standard input:
//   press <KeyCode> | release <KeyCode>     hold or let go a key (Unity's KeyCode names)
//   click <path>                            click the button at that scene path
//   select <path> <index>                   choose an option of the dropdown at that scene path
//   type <path> <text>                      set the text of the input field at that scene path
//   hover [<path>]                          move the pointer onto the object at that path (none: off)
//   mouse <x> <y> [wheel]                   hold the mouse axes at these values
//   run <seconds>                           let the frames run before the next command
//   tree                                    print the scene tree with the state of its UI
//   quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each frame advances game time by exactly 0.02 s whatever the real delay, and Main paces
    /// frames to it, so about 50 frames run per real second.
    /// </summary>
    const float FrameTime = 0.02f;

    /// <summary>
    /// The scene's root objects, the components that no script creates, each from its view
    /// Resources/Scene/&lt;name&gt; (the start first).
    /// </summary>
    public static void BuildScene()
    {
        // Roots are created in this array order, so GameManager exists before the canvas and
        // panels are instantiated.
        foreach (string root in new[] { "GameManager", "MainCanvas", "BattlePanel", "CustomUICtl", "RobotInput" })
        {
            // The clone is renamed to the bare root name so that scene paths given to click,
            // select, type and hover can start with it.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/" + root)).name = root;
        }
    }

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        BuildScene();

        BlockingCollection<string> commands = new BlockingCollection<string>();
        // Console.ReadLine blocks, so input is read on its own thread and frames keep running
        // while no command arrives. End of input queues quit so the host still shuts down, and as
        // a background thread the reader does not keep the process alive.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        // nextFrame is the real time, in seconds since start, when the next frame is due; runUntil
        // is the time from which commands may be taken again.
        double nextFrame = 0, runUntil = 0;
        // Remembers the object under the pointer so that the next hover can send it a pointer
        // exit.
        GameObject hovered = null;
        while (true)
        {
            string command;
            // All waiting commands are handled before each frame, but a run command moves runUntil
            // ahead and stops the draining; e.g. run 2 at 5.0 s takes no further command until 7.0
            // s, about 100 frames later.
            while (clock.Elapsed.TotalSeconds >= runUntil && commands.TryTake(out command))
            {
                // Splits into the command word and the rest, e.g. "type Canvas/Name a b" gives
                // "type" and "Canvas/Name a b"; a blank line gives no words and falls into the
                // empty case.
                string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "press":
                    case "release":
                        // Key names match ignoring case; a name that is not a KeyCode, or a
                        // missing one, throws, and nothing here catches it.
                        EngineHost.SetKey(Enum.Parse<KeyCode>(words[1], true), words[0] == "press");
                        break;
                    case "click":
                        // Find takes a slash-separated hierarchy path and finds only active
                        // objects; a missing object and an object without a Button both give the
                        // same message.
                        GameObject target = GameObject.Find(words[1]);
                        Button button = target != null ? target.GetComponent<Button>() : null;
                        if (button == null)
                        {
                            Console.WriteLine("no button at " + words[1]);
                        }
                        else
                        {
                            // Calls the button's click handling directly, passing no pointer event
                            // data.
                            button.OnPointerClick(null);
                        }
                        break;
                    case "run":
                        runUntil = clock.Elapsed.TotalSeconds + double.Parse(words[1]);
                        break;
                    case "tree":
                        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                        {
                            Print(root, 0);
                        }
                        break;
                    case "quit":
                        // Roots are destroyed immediately, inside this loop, so their teardown
                        // runs before Main returns.
                        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                        {
                            UnityEngine.Object.DestroyImmediate(root);
                        }
                        return;
                    case "select":
                        // The last space splits path from index, so the path may contain spaces:
                        // "Canvas/Mode List 2" gives path "Canvas/Mode List" and index 2, while
                        // input with no space gives at = -1 and the not-found message.
                        int at = words[1].LastIndexOf(' ');
                        Dropdown dropdown = at > 0 ? GameObject.Find(words[1].Substring(0, at))?.GetComponent<Dropdown>() : null;
                        if (dropdown == null)
                        {
                            Console.WriteLine("no dropdown at " + words[1]);
                        }
                        else
                        {
                            dropdown.value = int.Parse(words[1].Substring(at + 1));
                        }
                        break;
                    case "type":
                        // The first space splits path from text, so the text may contain spaces
                        // but the path may not; with no space the field is cleared.
                        int cut = words[1].IndexOf(' ');
                        InputField field = GameObject.Find(cut > 0 ? words[1].Substring(0, cut) : words[1])?.GetComponent<InputField>();
                        if (field == null)
                        {
                            Console.WriteLine("no input field at " + words[1]);
                        }
                        else
                        {
                            field.text = cut > 0 ? words[1].Substring(cut + 1) : "";
                        }
                        break;
                    case "hover":
                        // Pointer exit reaches only the previous object's own components, not its
                        // parents or children, and is sent before the new object gets pointer
                        // enter.
                        foreach (Component c in hovered != null ? hovered.GetComponents<Component>() : new Component[0])
                        {
                            (c as IPointerExitHandler)?.OnPointerExit(null);
                        }
                        // A hover with no path, or with a path that finds nothing, leaves no
                        // object under the pointer.
                        hovered = words.Length > 1 ? GameObject.Find(words[1]) : null;
                        foreach (Component c in hovered != null ? hovered.GetComponents<Component>() : new Component[0])
                        {
                            (c as IPointerEnterHandler)?.OnPointerEnter(null);
                        }
                        break;
                    case "mouse":
                        string[] axes = words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        EngineHost.SetAxis("Mouse X", float.Parse(axes[0]));
                        EngineHost.SetAxis("Mouse Y", float.Parse(axes[1]));
                        // Leaving out the wheel value resets it to 0 rather than keeping the last
                        // one.
                        EngineHost.SetAxis("Mouse ScrollWheel", axes.Length > 2 ? float.Parse(axes[2]) : 0f);
                        break;
                    case "":
                        break;
                    default:
                        Console.WriteLine("unknown command: " + command);
                        break;
                }
            }
            EngineHost.RunFrame(FrameTime);
            nextFrame += FrameTime;
            // wait is measured against the schedule, not the last frame, so after a slow frame the
            // loop skips sleeping until it is back on time; e.g. with nextFrame 0.22 and 0.25 s
            // elapsed, wait is negative and the next frame runs at once.
            double wait = nextFrame - clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }
    }

    /// <summary>
    /// Prints the object's name, indented two spaces per depth level, then its components' state,
    /// and then recurses into its children in sibling order.
    /// </summary>
    static void Print(GameObject go, int depth)
    {
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        // activeSelf is the object's own flag, so a child under an inactive parent prints without
        // the mark.
        if (!go.activeSelf)
        {
            line.Append(" (inactive)");
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            // The first matching case wins; a VectorObject2D with no vectorLine fails its when
            // clause and falls to default, printing as [VectorObject2D].
            switch (c)
            {
                case Text text:
                    line.Append(" text=\"").Append(text.text).Append('"');
                    break;
                case Image image:
                    line.Append(" fill=").Append(image.fillAmount).Append(" sprite=").Append(image.sprite != null ? image.sprite.name : "none");
                    break;
                case Toggle toggle:
                    line.Append(" isOn=").Append(toggle.isOn);
                    break;
                case Slider slider:
                    line.Append(" value=").Append(slider.value);
                    break;
                case Dropdown dropdown:
                    line.Append(" value=").Append(dropdown.value);
                    break;
                case InputField input:
                    line.Append(" input=\"").Append(input.text).Append('"');
                    break;
                case Vectrosity.VectorObject2D v when v.vectorLine != null:
                    line.Append(" points=").Append(v.vectorLine.points2.Count).Append(" width=").Append(v.vectorLine.lineWidth).Append(" text=\"").Append(v.vectorLine.text).Append('"');
                    break;
                case CanvasGroup group:
                    line.Append(" alpha=").Append(group.alpha);
                    break;
                case Transform _:
                    break;
                default:
                    line.Append(" [").Append(c.GetType().Name).Append(']');
                    break;
            }
            //a Graphic's colour, when not plain white
            if (c is Graphic graphic && graphic.color != Color.white)
            {
                line.Append(" color=").Append(graphic.color);
            }
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}

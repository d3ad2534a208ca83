// Stand-in for the Unity player (the host example): makes the first scene, runs frames and reads typed commands.
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    private const float FrameTime = 0.05f;

    public static void Main()
    {
        // The Unity player starts by loading a built scene. Here the scene begins as one
        // GameObject named GameManager with that script added, and five frames run before the
        // first command is read.
        new GameObject("GameManager").AddComponent<GameManager>();
        Run(5);
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit")
            {
                break;
            }
            switch (command)
            {
                case "click":
                    UICamera.Click(FindActive(arg));
                    break;
                case "type":
                    int cut = arg.IndexOf(' ');
                    UIInput input = FindActive(cut < 0 ? arg : arg.Substring(0, cut))?.GetComponent<UIInput>();
                    if (input != null)
                    {
                        input.value = cut < 0 ? "" : arg.Substring(cut + 1);
                    }
                    break;
                case "show":
                    ModuleManager.Show(arg);
                    break;
                case "wait":
                    Run((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime));
                    break;
                case "dump":
                    foreach (GameObject root in EngineLoop.Roots)
                    {
                        Dump(root, 0);
                    }
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + command);
                    break;
            }
            Run(5);
        }
    }

    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame(FrameTime);
            Thread.Sleep(5);
        }
    }

    // Walks the active objects by name only, so a placeholder screen does not grow the missing child.
    private static GameObject FindActive(string path)
    {
        GameObject found = null;
        foreach (GameObject root in EngineLoop.Roots)
        {
            if (found == null)
            {
                found = Walk(root.transform, path.Split('/'), 0);
            }
        }
        if (found == null && ModuleManager.Parent != null)
        {
            found = Walk(ModuleManager.Parent, (ModuleManager.Parent.name + "/" + path).Split('/'), 0);
            if (found == null)
            {
                found = Walk(ModuleManager.Parent, path.Split('/'), 0);
            }
        }
        if (found == null)
        {
            Console.WriteLine("no such object: " + path);
        }
        return found;
    }

    private static GameObject Walk(Transform node, string[] names, int index)
    {
        if (!node.gameObject.activeInHierarchy || node.name != names[index].Split('#')[0])
        {
            return null;
        }
        if (index == names.Length - 1)
        {
            return node.gameObject;
        }
        // "Name#N" is the N-th active child of that name (rows of a list share one name).
        string[] next = names[index + 1].Split('#');
        int skip = next.Length > 1 ? int.Parse(next[1]) - 1 : 0;
        for (int i = 0; i < node.childCount; i++)
        {
            if (skip > 0 && node.GetChild(i).name == next[0] && node.GetChild(i).gameObject.activeInHierarchy)
            {
                skip--;
                continue;
            }
            GameObject found = Walk(node.GetChild(i), names, index + 1);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static string Describe(Component component)
    {
        if (component is UILabel)
        {
            return " label \"" + ((UILabel)component).text + "\"";
        }
        if (component is UISprite)
        {
            return " sprite \"" + ((UISprite)component).spriteName + "\"";
        }
        if (component is UIButton)
        {
            return " button " + (((UIButton)component).isEnabled ? "on" : "off");
        }
        if (component is UIToggle)
        {
            return " toggle " + (((UIToggle)component).value ? "on" : "off");
        }
        if (component is UIInput)
        {
            return " input \"" + ((UIInput)component).value + "\"";
        }
        if (component is UIProgressBar)
        {
            return " bar " + ((UIProgressBar)component).value.ToString("0.00", CultureInfo.InvariantCulture);
        }
        return "";
    }

    private static void Dump(GameObject go, int depth)
    {
        if (!go.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        foreach (Component component in go.GetComponents<Component>())
        {
            line.Append(Describe(component));
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Dump(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}

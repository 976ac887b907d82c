/*
 * Runs the game scripts from console commands instead of inside the Unity editor. Main calls
 * Start, which registers the scenes if none exist yet, clears the quit flag, centres the mouse and
 * runs two frames so scene 0 is built and its Start methods run. After that, each console line
 * goes to Do until input ends or Engine.quit is set. Do parses a command, an object name and a
 * trailing number, then acts on simulated input or on a named object. Drag, Call and Show imitate
 * a UI slider, a button or animation event, and the inspector, and Describe formats the values
 * that Show prints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Хост вместо Unity: загружает сцену 0, читает команды по строке и крутит кадры (50 в секунду).
/// </summary>
public static class Program
{
    /// <summary>
    /// Only these names pass the tap, hold and release guards; any other name falls through to the
    /// unknown-command branch.
    /// </summary>
    static readonly string[] keys = { "Space", "Escape", "Fire1", "Fire2" };

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Start()
    {
        if (Engine.scenes.Count == 0)
        {
            Scenes.Register();
        }
        Engine.quit = false;
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        SceneManager.LoadScene(0);
        Engine.Frame(); // загрузка в конце кадра
        Engine.Frame(); // первый кадр сцены: Start
    }

    /// <summary>
    /// Одна команда; каждая, кроме wait, затем крутит один кадр.
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), name = words.ElementAtOrDefault(1);
        // The number always comes from the last word, whatever the command: for "mouse 100 200" it
        // is 200, and the x is parsed from the second word.
        bool numeric = float.TryParse(words.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        // Inactive objects are searched too, so show can report them; when names repeat, the
        // object created first wins.
        GameObject target = Engine.Objects.FirstOrDefault(g => g.name == name);
        // Only these three commands need an object, so the others ignore a missing target.
        if (command is "drag" or "call" or "show" && target == null)
        {
            Console.WriteLine($"no object {name}");
            return;
        }
        switch (command)
        {
            case "mouse" when words.Length == 3 && numeric && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float x):
                Input.mousePosition = new Vector3(x, number, 0);
                break;
            case "tap" or "hold" when keys.Contains(name):
                Input.Press(name);
                // A tap is pressed, then seen as down for one frame, then released; the frame at
                // the end of Do is the one where GetButtonUp is true.
                if (command == "tap")
                {
                    Engine.Frame();
                    Input.Release(name);
                }
                break;
            case "release" when keys.Contains(name):
                Input.Release(name);
                break;
            case "wait" when numeric:
                // For "wait 0.5", 0.5 / 0.02 = 25 frames; the return skips the extra frame that
                // other commands run.
                for (int i = 0; i < Math.Round(number / Time.deltaTime); i++)
                {
                    Engine.Frame();
                }
                return;
            case "drag" when words.Length == 3 && numeric:
                Drag(target, number);
                break;
            case "call" when words.Length == 3:
                Call(target, words[2]);
                break;
            case "show":
                Show(target);
                break;
            default:
                Console.WriteLine($"unknown command: {line}");
                return;
        }
        Engine.Frame();
    }

    // Как UI Unity: слайдер двигается, только пока его CanvasGroup интерактивна
    static void Drag(GameObject target, float value)
    {
        var slider = target.GetComponent<Slider>();
        var blocked = false;
        // Walks up to the root, so a non-interactable CanvasGroup on any ancestor blocks the drag.
        for (var parent = target.transform; parent != null; parent = parent.parent)
        {
            blocked |= parent.GetComponent<CanvasGroup>() is CanvasGroup group && !group.interactable;
        }
        if (slider == null || blocked)
        {
            Console.WriteLine($"{target.name}: no slider to drag");
            return;
        }
        slider.value = value;
    }

    // Как кнопка UI или событие анимации: публичный метод без параметров
    static void Call(GameObject target, string method)
    {
        // Takes the first script whose type has a public parameterless method with exactly this
        // name, and ignores overloads that take arguments.
        var script = target.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (script == null)
        {
            Console.WriteLine($"{target.name}: no method {method}");
            return;
        }
        script.GetType().GetMethod(method, Type.EmptyTypes).Invoke(script, null);
    }

    // Как инспектор: компоненты, включены ли, их поля; у UI — что видно
    static void Show(GameObject target)
    {
        Console.WriteLine($"{target.name}: {(target.activeSelf ? "active" : "inactive")}, position {target.transform.position}, rotation {target.transform.eulerAngles}");
        foreach (var component in target.GetComponents<Component>().Where(c => c is not Transform))
        {
            var fields = new List<string>();
            // The field loop below lists fields only, not properties, so the slider value is added
            // first.
            if (component is Slider slider)
            {
                fields.Add($"value={Describe(slider.value)}");
            }
            // Walks up the base types with DeclaredOnly, so inherited private serialized fields
            // are included and no field is listed twice.
            for (var type = component.GetType(); type != typeof(object); type = type.BaseType)
            {
                fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    .Select(f => $"{f.Name}={Describe(f.GetValue(component))}"));
            }
            string state = component is Behaviour behaviour ? (behaviour.enabled ? " (enabled)" : " (disabled)") : "";
            Console.WriteLine($"  {component.GetType().Name}{state}: {string.Join(", ", fields)}");
        }
    }

    /// <summary>
    /// Order matters: a string is also IEnumerable, so it must match first; a destroyed object
    /// tests false and prints "Missing"; numbers print in invariant culture, for example 0.5 and
    /// not 0,5.
    /// </summary>
    static string Describe(object value) => value switch
    {
        null => "None",
        UnityEngine.Object o => o ? o.name : "Missing",
        string s => $"\"{s}\"",
        IEnumerable list => $"[{string.Join(", ", list.Cast<object>().Select(Describe))}]",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString()
    };
}

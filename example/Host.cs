// The host's input and screen: what the Unity player does with a finger and a display. It turns a
// player's typed commands into clicks, held buttons, gestures, keys and app pauses, runs the frames,
// and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "commands: wait S | click NAME | down NAME | up NAME | toggle NAME | slide NAME VALUE | swipe DX DY | drag X1 Y1 X2 Y2 | key NAME | pause | resume | screen | quit";

    /// <summary>Starts the game from a clean engine: the Menu scene, as the player opens it.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Frame();
    }

    /// <summary>Runs one command; returns what it prints (empty when nothing).</summary>
    public static string Do(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        try
        {
            switch (a[0])
            {
                case "wait": Engine.Run(F(a[1])); return "";
                case "click": return Click(a[1]);
                case "down": return Hold(a[1], true);
                case "up": return Hold(a[1], false);
                case "toggle": return Set<Toggle>(a[1], t => t.isOn = !t.isOn);
                case "slide": return Set<Slider>(a[1], s => s.value = F(a[2]));
                case "swipe": Swipe(F(a[1]), F(a[2])); return "";
                case "drag": Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4]))); return "";
                case "key":
                    if (!Enum.TryParse(a[1], out KeyCode key)) return "unknown key: " + a[1];
                    Engine.PressKey(key);
                    Engine.Frame();
                    return "";
                case "pause": Engine.SendPause(true); Engine.Frame(); return "";
                case "resume": Engine.SendPause(false); Engine.Frame(); return "";
                case "screen": return Screen();
                default: return "unknown command: " + a[0] + "\n" + Help;
            }
        }
        catch (IndexOutOfRangeException) { return "missing value: " + line; }
        catch (FormatException) { return "not a number: " + line; }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Finds an active object by name, or by a path of names ("Magnet/Buy"). Shop cards and colour items
    /// that the game spawns are named first after their item and id.
    /// </summary>
    public static GameObject Find(string path)
    {
        foreach (GameObject go in Engine.Objects)
        {
            ShopItem card = go.GetComponent<ShopItem>();
            if (card != null && ShopManager.instance != null)
                go.name = Array.Find(ShopManager.instance.shopItems, i => i.id == card.itemId)?.name ?? go.name;
            BalonControll colour = go.GetComponent<BalonControll>();
            if (colour != null) go.name = "Colour" + colour.id;
        }
        GameObject found = null;
        foreach (string name in path.Split('/'))
        {
            found = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name && (found == null || Under(g, found)));
            if (found == null) return null;
        }
        return found;
    }

    static bool Under(GameObject child, GameObject parent)
    {
        for (Transform t = child.transform; t != null; t = t.parent) if (t == parent.transform) return true;
        return false;
    }

    public static string Click(string name)
    {
        GameObject go = Find(name);
        Button button = go?.GetComponent<Button>() ?? go?.GetComponentInChildren<Button>();
        IPointerClickHandler handler = go?.GetComponent<IPointerClickHandler>();
        if (button != null && button.gameObject.activeInHierarchy && button.interactable) button.onClick.Invoke();
        else if (handler != null) handler.OnPointerClick(new PointerEventData());
        else return "no active button: " + name;
        Engine.Frame();
        return "";
    }

    static string Hold(string name, bool down)
    {
        EventTrigger trigger = Find(name)?.GetComponent<EventTrigger>();
        if (trigger == null) return "no held button: " + name;
        if (down) trigger.pointerDown.Invoke();
        else
        {
            trigger.pointerUp.Invoke();
            trigger.GetComponent<Button>()?.onClick.Invoke();
        }
        Engine.Frame();
        return "";
    }

    static string Set<T>(string name, Action<T> set) where T : Component
    {
        T control = Find(name)?.GetComponent<T>();
        if (control == null) return "no " + typeof(T).Name.ToLowerInvariant() + ": " + name;
        set(control);
        Engine.Frame();
        return "";
    }

    /// <summary>A drag of (dx, dy) pixels from the screen's centre over three frames, then the release.</summary>
    public static void Swipe(float dx, float dy)
    {
        Vector2 centre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        for (int i = 0; i <= 2; i++)
        {
            Engine.SetMouse(true, centre + new Vector2(dx, dy) * (i / 2f));
            Engine.Frame();
        }
        Engine.SetMouse(false, centre + new Vector2(dx, dy));
        Engine.Frame();
    }

    /// <summary>A finger pressed at one point and moved to another, 10 pixels a frame, then lifted.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(from, to) / 10f));
        for (int i = 0; i <= steps; i++)
        {
            Engine.SetMouse(true, from + (to - from) * ((float)i / steps));
            Engine.Frame();
        }
        Engine.SetMouse(false, to);
        Engine.Frame();
    }

    /// <summary>Whether a clip has shrunk the object or a parent of it to nothing.</summary>
    static bool Shrunk(Transform t) => t != null && (t.localScale.x == 0f || t.localScale.y == 0f || Shrunk(t.parent));

    /// <summary>What the screen shows: texts, buttons, toggles, sliders and the flying balloon (not what is shrunk away).</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy && !Shrunk(g.transform)))
        {
            Text text = go.GetComponent<Text>();
            bool onButton = go.transform.parent != null && go.transform.parent.GetComponent<Button>() != null;
            if (text != null && text.text.Length > 0 && !onButton) s.AppendLine(go.name + ": " + text.text.Replace("\n", " "));
            Button button = go.GetComponent<Button>();
            string label = button?.GetComponentInChildren<Text>()?.text.Replace("\n", " ");
            if (label == go.name || string.IsNullOrEmpty(label)) label = "";
            else label = ": " + label;
            if (button != null) s.AppendLine(button.interactable ? "[" + go.name + label + "]" : "(" + go.name + label + ")");
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) s.AppendLine(go.name + ": " + (toggle.isOn ? "on" : "off"));
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) s.AppendLine(go.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        GameObject flying = GameObject.FindGameObjectWithTag("balloon");
        if (flying != null)
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "balloon: {0:0.0}, {1:0.0}", flying.transform.position.x, flying.transform.position.y));
        return s.ToString().TrimEnd();
    }
}

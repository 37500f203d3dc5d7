// The host's scenes: what the Unity editor's scene files hold, built in code from the game's own
// classes. Each build makes the objects, sets every field the scripts read and wires the buttons and
// the animators' events; Unity then runs Awake, Start and the frames (here: the engine stand-in).
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Registers the two scenes in build order: Menu (0), GamePlay (1); makes the StatisticsData asset.</summary>
    public static void Register()
    {
        sData = ScriptableObject.CreateInstance<StatisticsData>();
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("GamePlay", BuildGamePlay);
    }

    // ---- small builders -------------------------------------------------------------------

    public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, Vector2 localPosition, string tag = null, bool active = true)
    {
        GameObject go = Obj(name, parent, tag, active);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, string tag = null, bool active = true) where T : Component
    {
        return Obj(name, parent, tag, active).AddComponent<T>();
    }

    public static GameObject Prefab(string name, string tag = null)
    {
        GameObject go = Engine.MakePrefab(name);
        if (tag != null) go.tag = tag;
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text label = Add<Text>(name, parent, null, active);
        label.text = text;
        return label;
    }

    /// <summary>A button with a Text child, as Unity's UI button is made.</summary>
    public static Button Btn(string name, GameObject parent, UnityAction click = null, bool active = true)
    {
        Button button = Add<Button>(name, parent, null, active);
        button.gameObject.AddComponent<Image>();
        Label(name + "Text", button.gameObject, name);
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    /// <summary>A held button: pointer down and up call the two actions, a click the third.</summary>
    public static Button Hold(string name, GameObject parent, UnityAction down, UnityAction up, UnityAction click)
    {
        Button button = Btn(name, parent, click);
        EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
        trigger.pointerDown.AddListener(down);
        trigger.pointerUp.AddListener(up);
        return button;
    }

    public static Toggle Tgl(string name, GameObject parent, bool isOn)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        toggle.isOn = isOn;
        return toggle;
    }

    public static Slider Sldr(string name, GameObject parent, float min, float max, float value)
    {
        Slider slider = Add<Slider>(name, parent);
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    public static Image Img(string name, GameObject parent, bool active = true)
    {
        Image image = Add<Image>(name, parent, null, active);
        image.sprite = Blank(name);
        return image;
    }

    /// <summary>An object with an Animator (and an Image, as the UI animators are).</summary>
    public static Animator Anim(string name, GameObject parent, bool active = true)
    {
        Animator animator = Add<Animator>(name, parent, null, active);
        animator.gameObject.AddComponent<Image>();
        return animator;
    }

    public static SpriteRenderer Sprite(GameObject go, string sprite = null)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Blank(sprite ?? go.name);
        return renderer;
    }

    public static Rigidbody2D Body(GameObject go, RigidbodyType2D type = RigidbodyType2D.Kinematic, float gravity = 0)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        body.gravityScale = gravity;
        return body;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Missing art: a blank placeholder sprite with a name.</summary>
    public static Sprite Blank(string name)
    {
        Sprite sprite = ScriptableObject.CreateInstance<Sprite>();
        sprite.name = name;
        return sprite;
    }

    /// <summary>Loads a shipped asset list (src/Assets/*.json) into ScriptableObjects.</summary>
    public static T[] LoadAssets<T>(string file) where T : ScriptableObject
    {
        string path = Path.Combine(System.AppContext.BaseDirectory, "Assets", file);
        JsonElement[] items = JsonSerializer.Deserialize<JsonElement[]>(File.ReadAllText(path));
        T[] assets = new T[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            assets[i] = ScriptableObject.CreateInstance<T>();
            foreach (JsonProperty property in items[i].EnumerateObject())
            {
                if (property.Name == "name") { assets[i].name = property.Value.GetString(); continue; }
                System.Reflection.FieldInfo field = typeof(T).GetField(property.Name);
                field.SetValue(assets[i], property.Value.Deserialize(field.FieldType));
            }
        }
        return assets;
    }
}

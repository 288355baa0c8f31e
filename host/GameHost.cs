using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part of the start: registers the prefabs and the scenes' builders, loads the first
/// scene, and lets a player tap objects by path and read the screen.
/// </summary>
public static class GameHost
{
    public static void Start()
    {
        Engine.Reset();
        Engine.Build(Prefabs.Register);
        Engine.RegisterScene("0_Intro", Scenes.Intro);
        Engine.RegisterScene("1_Lobby", Scenes.Lobby);
        Engine.LoadScene("0_Intro");
    }

    /// <summary>
    /// The active object at a path of names from a scene root ("UIRoot/MainLobby/GoldLabel"); of
    /// siblings that share a name, "name#2" is the second.
    /// </summary>
    public static GameObject Find(string path)
    {
        GameObject found = null;
        IEnumerable<GameObject> candidates = Engine.Roots();
        foreach (string part in path.Split('/'))
        {
            found = Named(candidates).FirstOrDefault(named => named.Key == part).Value;
            if (found == null)
                return null;
            candidates = Children(found);
        }
        return found;
    }

    /// <summary>
    /// The active objects by the names a path shows them under.
    /// </summary>
    static IEnumerable<KeyValuePair<string, GameObject>> Named(IEnumerable<GameObject> objects)
    {
        List<GameObject> active = objects.Where(g => g.activeInHierarchy).ToList();
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (GameObject go in active)
        {
            seen[go.name] = seen.TryGetValue(go.name, out int count) ? count + 1 : 1;
            bool shared = active.Count(g => g.name == go.name) > 1;
            yield return new KeyValuePair<string, GameObject>(shared ? go.name + "#" + seen[go.name] : go.name, go);
        }
    }

    /// <summary>
    /// Taps the button at the path (an NGUI button runs its onClick while enabled); then a frame passes.
    /// </summary>
    public static void Tap(string path)
    {
        GameObject target = Find(path);
        if (target == null)
            throw new KeyNotFoundException("no active object " + path);
        target.GetComponent<UIButton>().OnClick();
        Engine.Frame();
    }

    /// <summary>
    /// Every active object's path, with its label text, sprite name and button state.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        Show(Engine.Roots(), "", screen);
        return screen.ToString();
    }

    static void Show(IEnumerable<GameObject> objects, string parentPath, StringBuilder screen)
    {
        foreach (KeyValuePair<string, GameObject> named in Named(objects))
        {
            GameObject go = named.Value;
            string path = parentPath + named.Key;
            screen.Append(path);
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
                screen.Append("  \"" + label.text + "\"");
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
                screen.Append("  [" + sprite.spriteName + "]");
            UIButton button = go.GetComponent<UIButton>();
            if (button != null)
                screen.Append(button.isEnabled ? "  <button>" : "  <button disabled>");
            screen.AppendLine();
            Show(Children(go), path + "/", screen);
        }
    }

    static IEnumerable<GameObject> Children(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
            yield return go.transform.GetChild(i).gameObject;
    }

    // Builders of the objects that scenes and prefabs hold.

    public static GameObject Node(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new()
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    public static UILabel Label(GameObject parent, string name, string text = "", bool active = true)
    {
        UILabel label = Add<UILabel>(parent, name, active);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(GameObject parent, string name, string spriteName = "", bool active = true)
    {
        UISprite sprite = Add<UISprite>(parent, name, active);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// A button whose tap calls target's method, passing the button's object or the button itself
    /// when the method takes one.
    /// </summary>
    public static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method, bool active = true)
    {
        UIButton button = Add<UIButton>(parent, name, active);
        EventDelegate onClick = new EventDelegate(target, method);
        if (onClick.parameters.Length == 1)
        {
            ParameterInfo parameter = target.GetType().GetMethod(method).GetParameters()[0];
            onClick.parameters[0].obj = parameter.ParameterType == typeof(UIButton) ? button : button.gameObject;
        }
        EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    /// <summary>
    /// A tab button named after its tab, with its selected (and unselected) backgrounds.
    /// </summary>
    public static GameObject Tab(GameObject parent, string name, MonoBehaviour target, string method, bool unselected = true)
    {
        GameObject tab = Button(parent, name, target, method).gameObject;
        Node(tab, "SelectedBG", false);
        if (unselected)
            Node(tab, "UnSelectedBG");
        return tab;
    }
}

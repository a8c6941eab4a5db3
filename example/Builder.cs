// Scene-building helpers for the example host: what the Unity editor's inspector would otherwise hold.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Builder
    {
        /// <summary>New GameObject under parent (local placement kept), optionally inactive.</summary>
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            // An object built inactive hides its whole subtree: children keep their own flags but
            // stay out of the hierarchy, and out of Program's show listing, until it is activated.
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "", string tag = null)
        {
            GameObject go = Go(name, parent);
            if (tag != null) go.tag = tag;
            Text t = go.AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static TMPro.TextMeshProUGUI Tmp(string name, Transform parent, string text = "", string tag = null)
        {
            GameObject go = Go(name, parent);
            if (tag != null) go.tag = tag;
            TMPro.TextMeshProUGUI t = go.AddComponent<TMPro.TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, Transform parent)
        {
            Image img = Go(name, parent).AddComponent<Image>();
            // Each image gets its own new 1x1 sprite named after its object. Program.ShowTree
            // prints a sprite only when its name differs from the object's, so an untouched image
            // shows no [sprite] marker.
            img.sprite = Blank(name);
            return img;
        }

        /// <summary>Image + Button; onClick is wired as in the inspector (persistent), label goes to a child Text "Text".</summary>
        public static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null, string label = null)
        {
            Image img = Img(name, parent);
            Button b = img.gameObject.AddComponent<Button>();
            if (onClick != null) b.onClick.AddPersistentListener(onClick);
            // The label is a child named "Text", so its path is NAME/Text and its text is printed
            // there, not on the button.
            if (label != null) Label("Text", img.transform, label);
            return b;
        }

        public static Toggle Tgl(string name, Transform parent, bool isOn, UnityEngine.Events.UnityAction<bool> onChange = null)
        {
            Image img = Img(name, parent);
            Toggle t = img.gameObject.AddComponent<Toggle>();
            // isOn is set before the listener is added, so the starting value never reaches
            // onChange.
            t.isOn = isOn;
            if (onChange != null) t.onValueChanged.AddPersistentListener(onChange);
            return t;
        }

        public static Sprite Blank(string name = "blank")
        {
            // A new texture and sprite are made on every call, with the pivot at the centre;
            // nothing is shared between images.
            Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public static TextAsset Text(string resourcePath)
        {
            // Resources.Load gives null when no text asset is at that path, and a caller that then
            // reads .text throws.
            return Resources.Load<TextAsset>(resourcePath);
        }
    }
}

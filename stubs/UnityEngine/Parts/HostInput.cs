// Stand-in for Unity's engine: the host's input calls (taps, pointer) and its settings for animations, bounds and particles.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

namespace UnityEngine
{
    public static partial class Host
    {
        static GameObject pointerOver, pressed;
        static PointerEventData pointerData;

        internal static GameObject PointerOver => pointerOver;

        // Clicks the first Button or Toggle from go up through its parents, as a tap there would:
        // a Button fires onClick, a Toggle flips. Only if it is active, enabled and interactable.
        // A listener's exception is logged. Returns whether anything fired.
        public static bool Tap(GameObject go)
        {
            foreach (GameObject g in Chain(go))
            {
                Button b = g.GetComponent<Button>();
                Toggle t = g.GetComponent<Toggle>();
                Selectable s = b != null ? b : t;
                if (s == null) continue;
                if (!s.isActiveAndEnabled || !s.interactable) return false;
                try { if (b != null) b.onClick.Invoke(); else t.isOn = !t.isOn; }
                catch (Exception e) { Debug.LogException(e); }
                return true;
            }
            return false;
        }

        // Moves the pointer onto go and presses button 0 there: OnPointerDown goes to the first object
        // from go up that handles it. Input sees the button down from the next frame.
        public static void Press(GameObject go)
        {
            MoveTo(go);
            Input.held = Input.down = true;
            pressed = go;
            pointerData = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            SendUp<IPointerDownHandler>(go, h => h.OnPointerDown(pointerData));
        }

        // The pointer goes over go (null: over nothing), at go's place on the screen; enter and exit
        // handlers hear of it.
        public static void MoveTo(GameObject go)
        {
            if (go != null) Input.mousePosition = ScreenPoint(go.transform.position);
            Over(go);
        }

        // The pointer goes to a screen point over no object.
        public static void MoveTo(Vector3 screenPos)
        {
            Input.mousePosition = screenPos;
            Over(null);
        }

        public static void Hover(GameObject go) => MoveTo(go);

        // Lets button 0 go: OnPointerUp goes to the pressed object's handler, and if the pointer is
        // still over the pressed object, that is a tap there.
        public static void Release()
        {
            Input.held = false;
            Input.up = true;
            GameObject p = pressed;
            pressed = null;
            if (p == null) return;
            if (pointerData != null) pointerData.position = Input.mousePosition;
            SendUp<IPointerUpHandler>(p, h => h.OnPointerUp(pointerData));
            if (p == pointerOver) Tap(p);
        }

        public static void SetClipLength(Animator animator, string state, float seconds) => animator.lengths.Set(state, seconds);
        public static void SetRestState(Animator animator, string state) => animator.restState = state;
        public static void SetAnimationLength(SkeletonAnimation skeleton, string animation, float seconds) => skeleton.lengths.Set(animation, seconds);
        public static void SetBounds(Renderer renderer, Bounds bounds) => renderer.m_Bounds = bounds;
        public static void SetDuration(ParticleSystem particles, float seconds, bool loop = false)
        {
            particles.duration = seconds;
            particles.loop = loop;
        }

        static void Over(GameObject go)
        {
            List<GameObject> before = Chain(pointerOver), after = Chain(go);
            pointerOver = go;
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            foreach (GameObject g in before.Except(after)) Send<IPointerExitHandler>(g, h => h.OnPointerExit(data));
            foreach (GameObject g in after.Except(before)) Send<IPointerEnterHandler>(g, h => h.OnPointerEnter(data));
        }

        // go and its parents, nearest first.
        static List<GameObject> Chain(GameObject go)
        {
            var chain = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        static List<T> Handlers<T>(GameObject go) where T : class =>
            go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();

        static bool Send<T>(GameObject go, Action<T> call) where T : class
        {
            List<T> handlers = Handlers<T>(go);
            foreach (T h in handlers)
            {
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        // To the first object from go up that has a handler.
        static void SendUp<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (GameObject g in Chain(go)) if (Send(g, call)) return;
        }

        static Vector3 ScreenPoint(Vector3 world)
        {
            Camera cam = Camera.main;
            Vector3 c = cam != null ? cam.transform.position : Vector3.zero;
            return new Vector3((world.x - c.x) * Camera.PixelsPerUnit + Camera.Width / 2, (world.y - c.y) * Camera.PixelsPerUnit + Camera.Height / 2, 0);
        }

        static partial void EndFrameParts() => Input.down = Input.up = false;

        static partial void ResetParts()
        {
            Input.held = Input.down = Input.up = false;
            Input.mousePosition = Vector3.zero;
            pointerOver = pressed = null;
            pointerData = null;
            EventSystem.Reset();
            Random.Reset();
            Gizmos.color = Color.white;
        }
    }
}

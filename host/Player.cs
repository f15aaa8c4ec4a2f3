// The player's side of Unity: game time, touches delivered like the event system, and a view of the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

/// <summary>
/// Plays the game from text commands. Each action steps the engine frame by frame, delivers input
/// as Unity would, and writes problems to the log instead of throwing.
/// </summary>
public class Player {
    // Plays s seconds of game time, stopping at once when the game quits.
    public void Wait(float s) {
        // The 0.001 keeps an exact multiple of the frame time from gaining a frame through float
        // error: 3.0000002 frames becomes 3, not 4. When s is zero or negative, no frame is
        // stepped.
        int n = (int)Math.Ceiling(s / Engine.FrameTime - 0.001f);
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
    }

    // The components of one object (the stand-in GameObject has no GetComponents).
    static IEnumerable<Component> Comps(GameObject g) {
        // GetComponentsInChildren also returns inactive children, so the filter keeps only the
        // components on g itself.
        foreach (Component c in g.GetComponentsInChildren<Component>(true)) if (c.gameObject == g) yield return c;
    }

    static GameObject Find(string path) {
        GameObject go = GameObject.Find(path);
        // Callers check for null and give up on the action.
        if (go == null) Engine.Log("[error] no object " + path);
        return go;
    }

    // Unity's event system hits only graphics that are switched on: an object whose own Image or Text is off takes no touch.
    static bool Hidden(GameObject go, string path) {
        Graphic g = go.GetComponent<Graphic>();
        // An object with no Graphic at all is not treated as hidden; only a disabled Graphic of
        // its own blocks the touch.
        if (g == null || g.enabled) return false;
        Engine.Log("[error] nothing took the touch on " + path + ": its graphic is off");
        return true;
    }

    static Vector2 ScreenPoint(GameObject go) {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector2(p.x, p.y);
    }

    // Sends to every active+enabled handler on the first object up the parent chain that has one.
    static GameObject Send<T>(GameObject go, Action<T> call) where T : class {
        // A null go skips the loop and returns null. The walk stops at the first object up the
        // chain with at least one matching handler, calls all of that object's handlers, and
        // returns the object; Click and Drag keep it as pointerPress or pointerDrag.
        for (Transform t = go ? go.transform : null; t != null; t = t.parent) {
            List<T> hs = new List<T>();
            foreach (Component c in Comps(t.gameObject))
                if (c is T h && c is Behaviour b && b.isActiveAndEnabled) hs.Add(h);
            if (hs.Count == 0) continue;
            foreach (T h in hs) {
                // A handler that throws is logged, and the remaining handlers on that object still
                // run.
                try { call(h); } catch (Exception e) { Engine.Log("[error] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
            }
            return t.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Unlike Send, this looks at the object and every ancestor and reports whether any of them has
    /// an active handler.
    /// </summary>
    static bool HasHandler<T>(GameObject go) where T : class {
        for (Transform t = go.transform; t != null; t = t.parent)
            foreach (Component c in Comps(t.gameObject))
                if (c is T && c is Behaviour b && b.isActiveAndEnabled) return true;
        return false;
    }

    // OnMouseDown/OnMouseDrag/OnMouseUp... on the object's own behaviours, found by reflection.
    static bool Mouse(GameObject go, string method) {
        bool any = false;
        foreach (Component c in Comps(go)) {
            if (!(c is MonoBehaviour b) || !b.isActiveAndEnabled) continue;
            // Walking the base types up to MonoBehaviour finds inherited private methods.
            // DeclaredOnly plus the break means only the most derived declaration is called.
            for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                // Only parameterless instance methods match.
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                // Only the inner exception is logged, and the method still counts as handled.
                try { m.Invoke(b, null); } catch (TargetInvocationException e) { Engine.Log("[error] " + e.InnerException); }
                any = true;
                break;
            }
        }
        return any;
    }

    static bool UsesMouse(GameObject go) {
        // Mouse messages are used only when neither the object nor its parents have a
        // pointer-down, pointer-click or drag handler.
        return !HasHandler<IPointerDownHandler>(go) && !HasHandler<IPointerClickHandler>(go) && !HasHandler<IDragHandler>(go);
    }

    public void Click(string path) {
        Engine.Step(); // a touch comes in a later frame than what made its target (Start has run)
        GameObject go = Find(path);
        if (go == null || Hidden(go, path)) return;
        Vector2 p = ScreenPoint(go);
        // The mouse position is set before any handler runs, so code that reads it sees the
        // target's point.
        Engine.MousePosition = p;
        if (UsesMouse(go)) {
            Mouse(go, "OnMouseDown");
            Mouse(go, "OnMouseUp");
            Mouse(go, "OnMouseUpAsButton");
        } else {
            // The event data has no event system. pointerPress holds the object that took the down
            // event, and the same data is passed to up and click.
            PointerEventData d = new PointerEventData(null) { position = p, pointerEnter = go };
            d.pointerPress = Send<IPointerDownHandler>(go, h => h.OnPointerDown(d));
            // Up and click go to go's parent chain even when no object took the down event.
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(d));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(d));
        }
        // A further frame lets the effects of the touch run before the next command.
        Engine.Step();
    }

    // Drags from the object at path onto each object of to in turn, in a straight line to each.
    public void Drag(string path, params string[] to) {
        Engine.Step();
        GameObject go = Find(path);
        // Every target path is resolved first, so one missing target cancels the whole drag before
        // any event is sent.
        GameObject[] targets = Array.ConvertAll(to, Find);
        if (go == null || Array.Exists(targets, t => t == null) || Hidden(go, path)) return;
        Vector2 a = ScreenPoint(go), from = a;
        List<Vector2> points = new List<Vector2>();
        const int steps = 10;
        // Each leg adds ten points and starts where the last leg ended, without repeating its
        // start. With two targets there are 20 points: the first lies a tenth of the way to target
        // one, and the tenth lies on it.
        foreach (GameObject target in targets) {
            Vector2 b = ScreenPoint(target);
            for (int i = 1; i <= steps; i++) points.Add(Vector2.Lerp(from, b, i / (float)steps));
            from = b;
        }
        Engine.MousePosition = a;
        if (UsesMouse(go)) {
            Mouse(go, "OnMouseDown");
            // The Unity null check ends the drag if the object is destroyed partway. One frame per
            // point lets collisions update between moves.
            for (int i = 0; i < points.Count && go; i++) {
                Engine.MousePosition = points[i];
                Mouse(go, "OnMouseDrag");
                Engine.Step();
            }
            if (go) Mouse(go, "OnMouseUp");
            Engine.Step();
            return;
        }
        PointerEventData d = new PointerEventData(null) { position = a, pointerEnter = go };
        d.pointerPress = Send<IPointerDownHandler>(go, h => h.OnPointerDown(d));
        d.pointerDrag = Send<IBeginDragHandler>(go, h => h.OnBeginDrag(d));
        // A frame passes between begin-drag and the first move.
        Engine.Step();
        for (int i = 0; i < points.Count && go; i++) {
            Vector2 p = points[i];
            // The delta is taken from the previous position before that position is overwritten.
            d.delta = p - d.position;
            d.position = p;
            Engine.MousePosition = p;
            Send<IDragHandler>(go, h => h.OnDrag(d));
            Engine.Step();
        }
        // End-drag comes before pointer-up, and each is sent only if the object still exists.
        if (go) Send<IEndDragHandler>(go, h => h.OnEndDrag(d));
        if (go) Send<IPointerUpHandler>(go, h => h.OnPointerUp(d));
        Engine.Step();
    }

    public void Key(string key) {
        // Escape is the only key accepted, with case and surrounding spaces ignored.
        if (key.Trim().ToLowerInvariant() != "escape") { Engine.Log("[error] unknown key " + key); return; }
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
    }

    // The active objects of the scene, indented, with what they show.
    public string Look() {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots()) Describe(root.transform, 0, sb);
        return sb.ToString();
    }

    static string Name(Sprite s) {
        if (s == null) return "-";
        if (!string.IsNullOrEmpty(s.name)) return s.name;
        return s.texture != null ? s.texture.name : "?";
    }

    static string Tex(Attachment at) {
        object r = at is RegionAttachment ra ? ra.RendererObject : at is MeshAttachment ma ? ma.RendererObject : null;
        return r is AtlasRegion reg && reg.page != null ? reg.page.name : "-";
    }

    static void Describe(Transform t, int depth, StringBuilder sb) {
        // activeSelf is checked, and the recursion stops at an inactive object, so its whole
        // subtree is left out.
        if (!t.gameObject.activeSelf) return;
        string pad = new string(' ', depth * 2);
        sb.Append(pad).Append(t.name);
        if (t.eulerAngles.z != 0) sb.Append(" rot=" + t.eulerAngles.z.ToString("0.#"));
        List<string> slots = new List<string>();
        foreach (Component c in Comps(t.gameObject)) {
            // A disabled behaviour gets an " off" tag.
            string off = c is Behaviour be && !be.enabled ? " off" : "";
            switch (c) {
                case Image i: sb.Append(" [Image " + Name(i.sprite) + (i.color.a < 1 ? " a=" + i.color.a.ToString("0.##") : "") + off + "]"); break;
                // SpriteRenderer is not a Behaviour, so its own enabled flag is checked here.
                case SpriteRenderer s: sb.Append(" [Sprite " + Name(s.sprite) + (s.enabled ? "" : " off") + "]"); break;
                case Text x: sb.Append(" [Text \"" + x.text + "\"" + off + "]"); break;
                case Button b: sb.Append(" [Button" + (b.interactable ? "" : " noninteractable") + off + "]"); break;
                case SkeletonAnimation k:
                    // Only the animation on track 0 is shown.
                    TrackEntry e = k.AnimationState != null ? k.AnimationState.GetCurrent(0) : null;
                    sb.Append(" [Skeleton " + (e != null ? e.Animation + (e.Loop ? " (loop)" : "") : "-") + off + "]");
                    if (k.skeleton != null)
                        foreach (Slot sl in k.skeleton.Slots)
                            slots.Add(pad + "    slot " + sl.Name + ": " + (sl.Attachment != null ? Tex(sl.Attachment) : "none") + " a=" + sl.a.ToString("0.##"));
                    break;
                // This case comes before the MonoBehaviour case because a switch takes the first
                // matching case, so DynamicAsset is never listed. Components matching no case,
                // such as Transform, are not shown.
                case DynamicAsset _: break;
                case MonoBehaviour m: sb.Append(" [" + m.GetType().Name + off + "]"); break;
            }
        }
        sb.Append('\n');
        foreach (string s in slots) sb.Append(s).Append('\n');
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, sb);
    }

    // One command a line; at the end of input 6 more seconds of game time.
    public void Run(TextReader input) {
        string line;
        // Quit is checked before each read, so no line is read after the game quits.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Engine.Log("> " + line);
            // The line splits at the first space into a command and one argument string.
            string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0]) {
                // The invariant culture makes "0.5" parse the same way on every locale.
                case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "click": Click(arg); break;
                case "drag":
                    // The first word is the dragged path and the rest are targets, so a path
                    // cannot contain spaces.
                    string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (d.Length < 2) Engine.Log("[error] drag needs PATH TO"); else Drag(d[0], d[1..]);
                    break;
                case "key": Key(arg); break;
                case "look": foreach (string l in Look().TrimEnd('\n').Split('\n')) Engine.Log(l); break;
                default: Engine.Log("[error] unknown command " + line); break;
            }
        }
        // The closing six seconds stop at once if a quit was already requested, because Wait
        // checks it every frame.
        Wait(6);
    }
}

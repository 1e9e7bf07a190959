/*
 * Loads a scene and then reads commands from standard input, one per line, until input ends. Each
 * command becomes a pointer move, a mouse press, key input, a reflective method call or a field
 * dump, and each is followed by one or more Engine.Step or Engine.Run calls. Start registers every
 * type whose name ends in "Scene" and that has a public Build method, under the name without that
 * suffix, then loads the requested scene. Find resolves names and parent/child paths for every
 * command that takes an object. A failing command prints "? " and its message, and the loop goes
 * on to the next line.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The console host: registers the scenes, loads one and plays the user's typed commands on the
    /// engine stand-in's frame loop.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Invariant culture makes "1.5" parse and numbers print with a dot on any machine locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Main(string[] args)
        {
            // With no argument, the "Interface" scene is loaded.
            Start(args.Length > 0 ? args[0] : "Interface");
            string line;
            // ReadLine returns null at end of input, which ends the session.
            while ((line = Console.ReadLine()) != null)
            {
                // A missing word (index out of range), an unknown object or bad number text all
                // land here, so one bad line never stops the loop.
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("? " + e.Message); }
            }
        }

        /// <summary>Registers every scene builder (classes named NameScene) and loads the scene.</summary>
        public static void Start(string scene)
        {
            Engine.Reset();
            // GetMethod without binding flags finds only public methods, so a type needs a public
            // Build to be registered.
            foreach (Type t in typeof(Host).Assembly.GetTypes().Where(t => t.Name.EndsWith("Scene") && t.GetMethod("Build") != null))
            {
                MethodInfo build = t.GetMethod("Build");
                // The foreach variable and build are fresh on each pass, so each lambda calls its
                // own type's Build. Build is static and takes no parameters, hence Invoke(null,
                // null). Substring drops the five letters of "Scene", so BomberScene is registered
                // as "Bomber".
                SceneManager.Register(t.Name.Substring(0, t.Name.Length - 5), () => build.Invoke(null, null));
            }
            SceneManager.LoadScene(scene);
            Engine.Step();
        }

        public static void Run(string line)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries collapses runs, so
            // "  click   ok " gives ["click", "ok"].
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped.
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            switch (w[0])
            {
                // A click takes three steps: one after pointing, one after the button goes down
                // (inside Press) and one after it goes up.
                case "click": Point(Find(w[1])); Engine.Step(); Press(true); Press(false); break;
                case "hover": Point(Find(w[1])); Engine.Step(); break;
                case "point": PointAt(new Vector3(F(w[1]), F(w[2]))); Engine.Step(); break;
                case "drag":
                    Point(Find(w[1])); Engine.Step(); Press(true);
                    // The drag starts from the world point under the pointer after it was aimed at
                    // the object, and the target is x, y with z 0.
                    Vector3 from = World(), to = new Vector3(F(w[2]), F(w[3]));
                    // The ten points are evenly spaced, and i/10 reaches 1, so the last point is
                    // exactly the target; from (0,0) to (2,0) gives 0.2, 0.4 … 2.0.
                    for (int i = 1; i <= 10; i++) { PointAt(Vector3.Lerp(from, to, i / 10f)); Engine.Step(); }
                    Press(false);
                    break;
                case "key": Key(w[1], true); Engine.Step(); Key(w[1], false); Engine.Step(); break;
                // "hold Space 1.5" keeps the key down through Engine.Run(1.5), then releases it
                // and steps once.
                case "hold": Key(w[1], true); Engine.Run(F(w[2])); Key(w[1], false); Engine.Step(); break;
                case "wait": Engine.Run(F(w[1])); break;
                // Everything after the Component.Method word is passed as arguments.
                case "call": Call(Find(w[1]), w[2], w.Skip(3).ToArray()); Engine.Step(); break;
                case "show": Show(Find(w[1])); break;
                case "load": SceneManager.LoadScene(w[1]); Engine.Step(); break;
                default: Console.WriteLine("? commands: click, hover, point, drag, key, hold, wait, call, show, load"); break;
            }
        }

        /// <summary>An object by name or path (parent/child), active ones first.</summary>
        public static GameObject Find(string name)
        {
            // The ordering is 0 for objects active in the hierarchy, 1 for inactive objects whose
            // root is active, and 2 for objects whose root is inactive, such as prefab children.
            // OrderBy is stable, so ties keep the Engine.Objects order.
            var all = Engine.Objects.OrderBy(g => g.activeInHierarchy ? 0 : g.transform.root.gameObject.activeSelf ? 1 : 2).ToList();
            // A "/" is added in front of both strings so only whole path segments match.
            // "row_0/pad_0_0" matches "level1/row_0/pad_0_0", but "ad_0_0" matches nothing. When
            // names repeat, the ordering above decides which object is returned.
            GameObject found = all.FirstOrDefault(g => ("/" + Path(g)).EndsWith("/" + name));
            if (found == null) throw new ArgumentException("no object " + name);
            return found;
        }

        /// <summary>
        /// Recurses to the root and joins names with '/', root first.
        /// </summary>
        static string Path(GameObject g) { return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name; }
        static float F(string s) { return float.Parse(s, Inv); }
        static void Key(string keys, bool down)
        {
            // Keys are split on '+' and parsed case-insensitively, so "leftcontrol+a" sets both
            // keys; an unknown name throws ArgumentException.
            foreach (string key in keys.Split('+')) Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true), down);
        }
        static void Press(bool down) { Input.SetMouseButton(0, down); Engine.Step(); }
        static Vector3 World() { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
        static void PointAt(Vector3 world) { Input.mousePosition = Camera.main.WorldToScreenPoint(world); }
        static void Point(GameObject g)
        {
            Collider2D c = g.GetComponent<Collider2D>();
            // The collider's bounds centre is aimed at when there is one, because it can differ
            // from the transform position.
            PointAt(c != null ? c.bounds.center : g.transform.position);
        }

        static void Call(GameObject g, string target, string[] args)
        {
            // A target without a dot throws on parts[1], and that exception is reported by Main.
            string[] parts = target.Split('.');
            // The component is matched by its exact simple type name; the first match wins.
            Component c = g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == parts[0]);
            if (c == null) throw new ArgumentException(g.name + " has no " + parts[0]);
            // Methods are matched by name and parameter count only, so of two public overloads
            // with the same count the first listed is used.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
            if (m == null) throw new ArgumentException(parts[0] + " has no public " + parts[1] + " with " + args.Length + " arguments");
            object[] values = m.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
            // DoNotWrapExceptions lets the method's own exception reach Main with its own message,
            // not wrapped in a TargetInvocationException.
            object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, values, null);
            if (m.ReturnType != typeof(void)) Engine.Print("= " + Text(result));
        }

        /// <summary>An int, float, string or bool argument, or an object named for a GameObject or component.</summary>
        static object Arg(string text, Type type)
        {
            if (type == typeof(GameObject)) return Find(text);
            // GetComponent can return null when the named object lacks the component.
            if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponent(type);
            // Other types go through Convert.ChangeType with the invariant culture, so "2.5"
            // becomes a float and "true" a bool.
            return Convert.ChangeType(text, type, Inv);
        }

        static void Show(GameObject g)
        {
            Console.WriteLine(Path(g) + ": active " + g.activeInHierarchy + ", position " + g.transform.position + ", scale " + g.transform.localScale);
            // Transform is skipped because the header line already shows its position and scale.
            foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                // Only public instance fields are listed; delegate-typed fields are left out.
                var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                    .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)).Select(f => f.Name + "=" + Text(f.GetValue(c)));
                if (c is Behaviour b) fields = fields.Prepend("enabled=" + b.enabled);
                Console.WriteLine("  " + c.GetType().Name + " " + string.Join(", ", fields));
            }
        }

        static string Text(object v)
        {
            // A Unity object prints its name, or "null" when Unity's == reports it as null.
            if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
            // Strings are handled before IEnumerable, because a string is enumerable and would
            // otherwise print as a bracketed list of characters.
            if (v is string || v == null) return v == null ? "null" : (string)v;
            // Collections print recursively with spaces, e.g. "[a b c]".
            if (v is IEnumerable e) return "[" + string.Join(" ", e.Cast<object>().Select(Text)) + "]";
            return Convert.ToString(v, Inv);
        }
    }
}

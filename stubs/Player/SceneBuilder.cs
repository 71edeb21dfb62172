// Builds scenes without scene files: the scene table (SceneTable.cs) names each scene's root
// components, and the inspector fields are filled the way a scene would fill them, by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>One object of a layout: its name, its components and its children, in child order.</summary>
    public sealed class Node
    {
        public readonly string Name;
        public readonly string[] Components;
        public readonly Node[] Children;
        public bool Inactive;
        public string Tag;
        /// <summary>A placeholder sprite of that name on the object's Image, as the designer set one.</summary>
        public string Sprite;

        public Node(string name, string components = "", params Node[] children)
        {
            Name = name;
            Components = components.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Children = children;
        }
    }

    /// <summary>How the scene fills one inspector field ("Type.field" in the table), or lays out a root object ("Type").</summary>
    public sealed class Rule
    {
        /// <summary>Elements of an array or list field (default 3).</summary>
        public int Count = -1;
        /// <summary>The names of an array's or list's elements (default field[i]).</summary>
        public string[] Names;
        /// <summary>The field holds a prefab: an asset outside the scene, laid out as given.</summary>
        public bool Prefab;
        /// <summary>The field gets an object of its own, not the scene's instance of its type.</summary>
        public bool Own;
        /// <summary>The object starts inactive, as the scene keeps it hidden until shown.</summary>
        public bool Inactive;
        /// <summary>The object's own components and children, for code that reads them by index or name.</summary>
        public Node Layout;
        /// <summary>A value for a plain field (number, string) or the concrete type for an abstract one.</summary>
        public object Value;
        /// <summary>Properties the scene sets on the field's component (an engine one too), such as a slider's range.</summary>
        public Dictionary<string, object> Set;
        /// <summary>A dropdown's options; the first is chosen.</summary>
        public string[] Options;
        /// <summary>The field stays empty: the code fills it at run time.</summary>
        public bool Empty;
        /// <summary>The field takes the object at that path of the scene, one that another component shows too.</summary>
        public string Same;
    }

    public sealed class SceneBuilder
    {
        const int DefaultCount = 3;
        readonly Dictionary<Type, Component> held = new Dictionary<Type, Component>();
        /// <summary>The components being wired, outermost first, prefabs' too.</summary>
        static readonly List<Component> wiring = new List<Component>();
        readonly bool prefab;

        SceneBuilder(bool prefab) { this.prefab = prefab; }

        public static Type FindType(string name)
        {
            foreach (Assembly a in new[] { Assembly.Load("Game"), typeof(Object).Assembly })
            {
                Type t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>Builds a scene of the table into the engine; false for a scene the table doesn't hold.</summary>
        public static bool Build(string scene)
        {
            if (!SceneTable.Scenes.TryGetValue(scene, out string[] roots)) return false;
            var builder = new SceneBuilder(false);
            foreach (string name in roots)
            {
                Type t = FindType(name);
                if (t == null) { Debug.LogError("scene " + scene + ": no type " + name); continue; }
                builder.Root(t);
            }
            return true;
        }

        /// <summary>A new root object with that component, wired as a scene would.</summary>
        public static Component Spawn(Type type)
        {
            Engine.BeginBuild();
            try { return new SceneBuilder(false).Root(type); }
            finally { Engine.EndBuild(); }
        }

        Component Root(Type type)
        {
            SceneTable.Rules.TryGetValue(type.Name, out Rule rule);
            return Build(rule?.Layout ?? new Node(type.Name), null, type).GetComponent(type);
        }

        void Hold(Component c)
        {
            if (!IsEngineType(c.GetType()) && !held.ContainsKey(c.GetType())) held[c.GetType()] = c;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static Rule RuleFor(Component owner, FieldInfo f)
        {
            for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (SceneTable.Rules.TryGetValue(t.Name + "." + f.Name, out Rule r)) return r;
            return null;
        }

        /// <summary>The fields a scene saves: public ones and [SerializeField] ones.</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
                }
        }

        /// <summary>The fields a designer fills in the inspector: the saved ones not hidden.</summary>
        static IEnumerable<FieldInfo> InspectorFields(Type type)
        {
            return SerializedFields(type).Where(f => f.GetCustomAttribute<HideInInspector>() == null);
        }

        void Wire(Component c)
        {
            if (c is Dropdown dd && dd.captionText == null) dd.captionText = Child(dd.transform, "Label").AddComponent<Text>();
            if (IsEngineType(c.GetType())) return;
            wiring.Add(c);
            try { WireFields(c); }
            finally { wiring.RemoveAt(wiring.Count - 1); }
        }

        void WireFields(Component c)
        {
            // A hidden saved list or array is loaded empty, as Unity loads it.
            foreach (FieldInfo f in SerializedFields(c.GetType()).Where(f => f.GetValue(c) == null && f.GetCustomAttribute<HideInInspector>() != null))
            {
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            foreach (FieldInfo f in InspectorFields(c.GetType()))
            {
                Rule rule = RuleFor(c, f);
                if (rule != null && rule.Empty) continue;
                Type ft = f.FieldType;
                object current = f.GetValue(c);
                if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    if (!Wireable(et, rule)) continue;
                    int count = rule != null && rule.Count >= 0 ? rule.Count : DefaultCount;
                    if (current is IList existing && existing.Count > 0 && existing.Cast<object>().Any(e => e != null)) continue;
                    if (ft.IsArray)
                    {
                        var array = Array.CreateInstance(et, count);
                        for (int i = 0; i < count; i++) array.SetValue(Make(c, rule?.Names?[i] ?? f.Name + "[" + i + "]", et, rule, false), i);
                        f.SetValue(c, array);
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < count; i++) list.Add(Make(c, rule?.Names?[i] ?? f.Name + "[" + i + "]", et, rule, false));
                        f.SetValue(c, list);
                    }
                }
                else if (current == null || current is Object o && !o)
                {
                    if (Wireable(ft, rule)) f.SetValue(c, Make(c, f.Name, ft, rule, true));
                    else if (rule?.Value != null && !(rule.Value is Type)) f.SetValue(c, Convert.ChangeType(rule.Value, ft));
                }
                else if (rule?.Value != null && !(rule.Value is Type) && (ft.IsPrimitive || ft == typeof(string) || ft.IsEnum))
                    f.SetValue(c, ft.IsEnum ? Enum.ToObject(ft, rule.Value) : Convert.ChangeType(rule.Value, ft));
            }
        }

        static bool Wireable(Type t, Rule rule)
        {
            if (t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip)) return true;
            if (!typeof(Component).IsAssignableFrom(t)) return false;
            return !t.IsAbstract || rule?.Value is Type;
        }

        object Make(Component owner, string name, Type type, Rule rule, bool single)
        {
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            Type concrete = rule?.Value as Type ?? type;
            if (single && !prefab && rule?.Prefab != true && rule?.Own != true && !IsEngineType(concrete) && held.TryGetValue(concrete, out Component same))
                return same;
            // a part's field for the component that holds it (a row's panel) takes that one, so that the two don't make each other without end
            Component up = single && rule?.Prefab != true && rule?.Own != true ? wiring.LastOrDefault(w => w.GetType() == concrete) : null;
            if (up != null) return up;
            GameObject go;
            if (rule != null && rule.Prefab)
            {
                go = new SceneBuilder(true).Build(rule.Layout ?? new Node(name), null, concrete);
                Engine.SetAsset(go, true);
                Engine.Unregister(go);
            }
            else
            {
                Transform existing = Descendant(owner.transform, name) ?? (rule?.Same != null ? Engine.Find(rule.Same)?.transform : null);
                go = existing != null ? existing.gameObject : Build(rule?.Layout ?? new Node(name), owner.transform, concrete);
                if (existing == null && !single) go.name = name; // elements laid out alike keep their own names
                if (existing != null && concrete != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(concrete) && go.GetComponent(concrete) == null)
                    Wired(go.AddComponent(concrete));
                if (rule != null && rule.Inactive) go.SetActive(false);
                if (rule?.Options != null && go.GetComponent<Dropdown>() is Dropdown dd)
                {
                    dd.options = rule.Options.Select(o => new Dropdown.OptionData(o)).ToList();
                    dd.value = 0;
                }
                if (rule != null && rule.Own && held.TryGetValue(concrete, out Component own) && own.gameObject == go) held.Remove(concrete);
            }
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            Component made = go.GetComponent(concrete);
            if (rule?.Set != null) foreach (var p in rule.Set) concrete.GetProperty(p.Key).SetValue(made, p.Value);
            return made;
        }

        /// <summary>An object laid out as the node says (children first, so that fields of the same name take them), with the field's component first.</summary>
        GameObject Build(Node node, Transform parent, Type component)
        {
            GameObject go = Child(parent, node.Name);
            foreach (Node child in node.Children) Build(child, go.transform, null);
            var types = node.Components.Select(n => FindType(n) ?? throw new InvalidOperationException("layout " + node.Name + ": no type " + n)).ToList();
            if (component != null && component != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(component)) types.Insert(0, component);
            foreach (Type t in types)
                if (go.GetComponent(t) == null) Wired(go.AddComponent(t));
            if (node.Inactive) go.SetActive(false);
            if (node.Tag != null) go.tag = node.Tag;
            if (node.Sprite != null) go.GetComponent<Image>().sprite = new Sprite { name = node.Sprite };
            return go;
        }

        void Wired(Component c)
        {
            Hold(c);
            Wire(c);
        }

        /// <summary>The nearest object of that name under the owner (not inside another component's object), so that a layout can nest a field's object in a panel.</summary>
        static Transform Descendant(Transform root, string name)
        {
            var queue = new Queue<Transform>(root.Cast<Transform>());
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.name == name) return t;
                if (t.gameObject.GetComponents<Component>().All(c => IsEngineType(c.GetType())))
                    foreach (Transform c in t) queue.Enqueue(c);
            }
            return null;
        }

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }
    }
}

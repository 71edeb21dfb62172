// One run of the player: resets the engine, starts the servers' stand-ins, loads the LoginScene,
// then carries out commands a line each (see README). Tests drive the same class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Sfs2X;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public sealed class Session : IDisposable
    {
        public readonly Settings Settings;
        public readonly TextWriter Output;
        public readonly GameServer Server;
        public readonly ApiServer Api;
        GameObject spawned;

        public Session(Settings settings, TextWriter output, TextWriter log = null)
        {
            Settings = settings;
            Output = TextWriter.Synchronized(output);
            Engine.Reset();
            ResetStatics();
            Engine.Out = Output;
            Engine.Log = log ?? Console.Error;
            Engine.SceneBuilder = SceneBuilder.Build;
            UnityEngine.Random.InitState(settings.seed);
            PlayerPrefs.SetString("username", settings.user);
            PlayerPrefs.SetString("password", settings.password);
            Server = new GameServer(settings, Output);
            SmartFox.Server = Server;
            Api = new ApiServer(settings.answers, Output);
            API.BaseUrl = Api.Url;
        }

        /// <summary>The game's static state as a new run of the app has it: each field at its initial value (its
        /// type's static initializer runs again; reflection's Invoke of it does nothing once it has run).</summary>
        static unsafe void ResetStatics()
        {
            foreach (Type type in typeof(MyInfo).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
                if (fields.Length == 0) continue;
                foreach (FieldInfo f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }

        /// <summary>Loads the LoginScene, the scene the game starts in, and lets it run a few frames (the login and the scene it loads).</summary>
        public void Start()
        {
            Engine.LoadSceneNow(GameScene.LoginScene.ToString());
            Engine.Wait(0.1f);
        }

        public void Dispose()
        {
            Api.Dispose();
            if (SmartFox.Server == Server) SmartFox.Server = null;
        }

        public void Run(TextReader commands, bool echo)
        {
            string line;
            while ((line = commands.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (echo) Output.WriteLine("> " + line);
                Execute(line);
            }
        }

        /// <summary>Carries out one command; all but dump and wait let one frame run after it.</summary>
        public void Execute(string line)
        {
            List<string> words = Tokens(line);
            if (words.Count == 0) return;
            string rest = line.Substring(line.IndexOf(words[0], StringComparison.Ordinal) + words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
                    case "dump": Dump(words.Count > 1 ? words[1] : null); return;
                    case "spawn": Spawn(words[1]); break;
                    case "scene": UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]); break;
                    case "call": Call(words[1], words.Skip(2).ToList()); break;
                    case "click": Click(words[1]); break;
                    case "type": TypeInto(words[1], words.Count > 2 ? string.Join(" ", words.Skip(2)) : ""); break;
                    case "toggle": Toggle(words[1], words[2] == "on"); break;
                    case "drag": Drag(words[1], words.Count > 2 ? words[2] : null); break;
                    case "server": Server.Send(rest); break;
                    case "chat": Server.Chat(rest); break;
                    case "moderator": Server.Moderator(rest); break;
                    case "disconnect": Server.Drop(); break;
                    case "active": NeedObject(words[1]).SetActive(words[2] == "on"); break;
                    default: Output.WriteLine("! unknown command " + words[0]); return;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Output.WriteLine("! " + inner.GetType().Name + ": " + inner.Message);
                Engine.Log.WriteLine(inner);
            }
            Engine.Frame();
        }

        /// <summary>Words split on spaces; "quoted text" and {..} or [..] JSON stay one word.</summary>
        static List<string> Tokens(string line)
        {
            var words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                var sb = new StringBuilder();
                if (line[i] == '"')
                {
                    for (i++; i < line.Length && line[i] != '"'; i++)
                        sb.Append(line[i] == '\\' && i + 1 < line.Length ? line[++i] : line[i]);
                    i++;
                }
                else
                {
                    int depth = 0;
                    for (; i < line.Length && (depth > 0 || !char.IsWhiteSpace(line[i])); i++)
                    {
                        if (line[i] == '{' || line[i] == '[') depth++;
                        else if (line[i] == '}' || line[i] == ']') depth--;
                        sb.Append(line[i]);
                    }
                }
                words.Add(sb.ToString());
            }
            return words;
        }

        static Type NeedType(string name)
        {
            return SceneBuilder.FindType(name) ?? throw new ArgumentException("no type " + name);
        }

        /// <summary>The object at the path, in the last spawned object first.</summary>
        GameObject NeedObject(string path)
        {
            return Engine.Find(path, spawned) ?? throw new ArgumentException("no object " + path);
        }

        void Spawn(string typeName)
        {
            Component c = SceneBuilder.Spawn(NeedType(typeName));
            spawned = c.gameObject;
            Output.WriteLine("spawned " + Engine.PathOf(c.gameObject));
        }

        // ---- call ------------------------------------------------------------------------------

        void Call(string target, List<string> args)
        {
            int dot = target.LastIndexOf('.');
            Type type = NeedType(target.Substring(0, dot));
            string name = target.Substring(dot + 1);
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == name)
                .Where(m => m.GetParameters().Length >= args.Count && m.GetParameters().Count(p => !p.IsOptional) <= args.Count)
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault()
                ?? throw new ArgumentException("no method " + target + " taking " + args.Count + " arguments");
            object instance = method.IsStatic ? null : Instance(type);
            ParameterInfo[] ps = method.GetParameters();
            object[] values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType, p.Name) : p.DefaultValue).ToArray();
            object result = method.Invoke(instance, values);
            if (result is IEnumerator routine && (instance as MonoBehaviour ?? Runner()) is MonoBehaviour mb) mb.StartCoroutine(routine);
            else if (method.ReturnType != typeof(void)) Output.WriteLine(target + " = " + Show(result));
        }

        static MonoBehaviour Runner()
        {
            GameObject go = Engine.Find("CoroutineRunner");
            if (go == null) { go = new GameObject("CoroutineRunner"); Object.DontDestroyOnLoad(go); go.AddComponent<MonoBehaviour>(); }
            return go.GetComponent<MonoBehaviour>();
        }

        /// <summary>The instance a call means: in the last spawned object first, then active ones, then the scene's before those kept across loads.</summary>
        object Instance(Type type)
        {
            Component found = Engine.Objects()
                .OrderBy(g => spawned != null && g.transform.root == spawned.transform ? 0 : 1)
                .ThenBy(g => g.activeInHierarchy ? 0 : 1).ThenBy(g => Engine.KeptOnLoad(g) ? 1 : 0)
                .Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
            if (found != null) return found;
            if (typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("no " + type.Name + " in the scene");
            return Activator.CreateInstance(type, true);
        }

        /// <summary>A typed word as the parameter's type; a type with a static Get(int), such as a card, is made from its id, a server message from {"cmd":..,params}, a plain object from {json}, an object from its path.</summary>
        object Convert(string word, Type type, string paramName)
        {
            if (typeof(Delegate).IsAssignableFrom(type))
                return word == "-" ? Callback(type, paramName) : null;
            if (word == "null" && !type.IsValueType) return null;
            if (type == typeof(string)) return word;
            if (type == typeof(GameObject)) return NeedObject(word);
            if (type.IsEnum) return Enum.Parse(type, word, true);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] parts = word.Trim('[', ']').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (string p in parts) list.Add(Convert(p.Trim(), et, paramName));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(et, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (type == typeof(GamePacket) && word.StartsWith("{"))
            {
                var all = (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(word);
                string cmd = all["cmd"]?.ToString();
                all.Remove("cmd");
                return new GamePacket(cmd, Sfs2X.Entities.Data.SFSObject.NewFromJsonData(all.ToJsonString()));
            }
            if (word.StartsWith("{")) return System.Text.Json.JsonSerializer.Deserialize(word, type, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
            MethodInfo get = type.GetMethod("Get", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int) }, null);
            if (get != null && get.ReturnType == type) return get.Invoke(null, new object[] { int.Parse(word, CultureInfo.InvariantCulture) });
            return System.Convert.ChangeType(word, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        /// <summary>A callback of the parameter's delegate type that prints that it was called, with its arguments.</summary>
        Delegate Callback(Type delegateType, string name)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(Expression.Constant(this), typeof(Session).GetMethod(nameof(Called), BindingFlags.NonPublic | BindingFlags.Instance), Expression.Constant(name), args);
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Block(call, Expression.Default(invoke.ReturnType));
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        void Called(string name, object[] args) { Output.WriteLine("callback " + name + "(" + string.Join(", ", args.Select(Show)) + ")"); }

        static string Show(object value)
        {
            if (value == null) return "null";
            if (value is string s) return s;
            if (value is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // ---- input -----------------------------------------------------------------------------

        GameObject Active(string path)
        {
            GameObject go = NeedObject(path);
            if (!go.activeInHierarchy) throw new InvalidOperationException(path + " is not active");
            return go;
        }

        void Click(string path)
        {
            GameObject go = Active(path);
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            if (button != null)
            {
                if (!button.interactable) throw new InvalidOperationException(path + " is not interactable");
                button.onClick.Invoke();
            }
            else if (toggle != null) toggle.isOn = !toggle.isOn;
            else if (go.GetComponents<IPointerClickHandler>() is var taps && taps.Length > 0)
                foreach (IPointerClickHandler h in taps) h.OnPointerClick(new PointerEventData { position = go.transform.position });
            else throw new InvalidOperationException(path + " has no Button, Toggle or click handler");
        }

        void TypeInto(string path, string text)
        {
            GameObject go = Active(path);
            if (go.GetComponent<InputField>() is InputField input) input.text = text;
            else if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
            else if (go.GetComponent<Dropdown>() is Dropdown dropdown)
            {
                int index = dropdown.options.FindIndex(o => o.text == text);
                dropdown.value = index >= 0 ? index : int.Parse(text, CultureInfo.InvariantCulture);
            }
            else throw new InvalidOperationException(path + " has no InputField, Slider or Dropdown");
        }

        void Toggle(string path, bool on)
        {
            Toggle toggle = Active(path).GetComponent<Toggle>() ?? throw new InvalidOperationException(path + " has no Toggle");
            toggle.isOn = on;
        }

        /// <summary>Begin drag on the first object, drag to the second (the pointer leaves the first and enters the second), drop on it (or on nothing), end drag.</summary>
        void Drag(string fromPath, string toPath)
        {
            GameObject from = Active(fromPath);
            GameObject to = toPath == null || toPath == "none" ? null : Active(toPath);
            var data = new PointerEventData { pointerDrag = from, position = from.transform.position };
            // In Unity, Input.mousePosition can only be read; here it can be set. Handlers that
            // read the pointer from Input therefore see the drag's start point during OnBeginDrag
            // and its end point from OnDrag on.
            Input.mousePosition = from.transform.position;
            foreach (IBeginDragHandler h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            Vector3 end = to != null ? to.transform.position : new Vector3(-10000, -10000);
            Input.mousePosition = end;
            data.position = end;
            foreach (IDragHandler h in from.GetComponents<IDragHandler>()) h.OnDrag(data);
            foreach (IPointerExitHandler h in from.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
            if (to != null) foreach (IPointerEnterHandler h in to.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
            if (to != null) foreach (IDropHandler h in to.GetComponents<IDropHandler>()) h.OnDrop(data);
            foreach (IEndDragHandler h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }

        // ---- dump ------------------------------------------------------------------------------

        /// <summary>The screen as text: each active Text, Image with a sprite or a partial fill, InputField, Toggle and Slider, with its path.</summary>
        void Dump(string path)
        {
            Engine.Broadcast("OnGUI");
            GameObject root = path == null ? null : NeedObject(path);
            IEnumerable<GameObject> objects = root == null ? Engine.Objects()
                : Engine.Objects().Where(g => g == root || Engine.PathOf(g).StartsWith(Engine.PathOf(root) + "/"));
            foreach (GameObject go in objects.Where(g => g.activeInHierarchy))
            {
                string p = Engine.PathOf(go);
                foreach (Component c in go.GetComponents<Component>())
                {
                    string shown = Describe(c);
                    if (shown != null) Output.WriteLine(p + ": " + shown);
                }
            }
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                case Text t when t.enabled && t.text != "": return "\"" + t.text + "\"" + (t.color != Color.white ? " " + t.color : "");
                case Image i when i.enabled && (i.sprite != null || i.fillAmount < 1):
                    return "[" + (i.sprite == null ? "" : i.sprite.name) + "]" + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + (i.color != Color.white ? " " + i.color : "");
                case InputField f: return "input \"" + f.text + "\"";
                case Toggle t: return "toggle " + (t.isOn ? "on" : "off");
                case Slider s: return "slider " + s.value.ToString("0.00", CultureInfo.InvariantCulture);
                default: return null;
            }
        }
    }
}

// The start: does the engine's part (loads "Splash", runs frames) and reads a user's commands, one a
// line, from standard input or from the files named as arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.norlefen;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        using (TimeZoneServer.TimeZoneServer server = TimeZoneServer.TimeZoneServer.Start())
        {
            Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.Url);
            Host.Start();
            TextReader input = args.Length > 0 ? new StringReader(string.Join("\n", args.Select(File.ReadAllText))) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                if (!Host.Do(line)) break;
            }
        }
        return 0;
    }
}

public static class Host
{
    // While paused the application is in the background: `wait` runs no frames.
    static bool paused;

    // Registers the scene builders, loads the first scene and lets the splash run into Main.
    public static void Start()
    {
        paused = false;
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Engine.Step(6f);
    }

    // Carries out one command; false after quit.
    public static bool Do(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Trim().Substring(w[0].Length).Trim();
        try
        {
            switch (w[0].ToLowerInvariant())
            {
                case "wait": float seconds = float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture); if (paused) Engine.Sleep(seconds); else Engine.Step(seconds); break;
                case "tap": Tap(); break;
                case "drag": Drag(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "click": Click(rest); break;
                case "gui": GUI.HostPress(rest); Engine.RunFrames(2); break;
                case "key": Input.HostKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Engine.Frame(); break;
                case "answer": Say(AndroidNativeHost.Answer(w[1] == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO), "no dialog is open"); Engine.Frame(); break;
                case "ad": Say(w[1] == "reward" ? AdsHost.Reward() : AdsHost.Close(), "no ad is open"); Engine.Frame(); break;
                case "network": Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "pause": Engine.SendApplicationFocus(false); Engine.SendApplicationPause(true); paused = true; break;
                case "resume": paused = false; Engine.SendApplicationPause(false); Engine.SendApplicationFocus(true); Engine.Frame(); break;
                case "account": Account(w[1], rest.Substring(w[1].Length).Trim()); break;
                case "add": Add(w[1], rest.Substring(w[1].Length).Trim()); break;
                case "set": Set(w[1], rest.Substring(w[1].Length).Trim()); break;
                case "call": Call(w[1], w.Skip(2).ToArray()); Engine.RunFrames(2); break;
                case "show": ShowObject(rest); break;
                case "screen": Screen(); break;
                case "quit": Engine.Quit(); return false;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
            // The game quit itself (the quit dialog's yes): the start ends as `quit` does.
            if (Application.QuitCalled) { Engine.Quit(); return false; }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
        return true;
    }

    static void Say(bool done, string otherwise) { if (!done) Console.WriteLine(otherwise); }

    // A tap: the full-screen Play button while the main panel is up, and a touch on the screen.
    static void Tap()
    {
        Button play = ActiveButtons().FirstOrDefault(b => b.name == "Play");
        if (play != null) play.onClick.Invoke();
        Vector2 centre = new Vector2(540, 960);
        Input.HostTouch(TouchPhase.Began, centre, Vector2.zero);
        Engine.Frame();
        Input.HostTouch(TouchPhase.Ended, centre, Vector2.zero);
        Engine.Frame();
    }

    // A drag of dx pixels across the screen over a few frames.
    static void Drag(float dx)
    {
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(dx) / 30f));
        Vector2 p = new Vector2(540, 960);
        Input.HostTouch(TouchPhase.Began, p, Vector2.zero);
        Engine.Frame();
        for (int i = 0; i < steps; i++)
        {
            Vector2 d = new Vector2(dx / steps, 0);
            p += d;
            Input.HostTouch(TouchPhase.Moved, p, d);
            Engine.Frame();
        }
        Input.HostTouch(TouchPhase.Ended, p, Vector2.zero);
        Engine.Frame();
    }

    public static IEnumerable<Button> ActiveButtons()
    {
        return UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.gameObject.activeInHierarchy && !Under(b.transform, g => !g.blocksRaycasts));
    }

    // True when a CanvasGroup on t or a parent of it hides or blocks as the test says.
    static bool Under(Transform t, Func<CanvasGroup, bool> test)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && test(g)) return true;
        return false;
    }

    public static void Click(string name)
    {
        Button b = ActiveButtons().FirstOrDefault(x => string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));
        if (b == null)
        {
            Console.WriteLine("no button " + name + " on screen; buttons: " + string.Join(" ", ActiveButtons().Select(x => x.name)));
            return;
        }
        b.onClick.Invoke();
        Engine.Frame();
    }

    static void Account(string service, string name)
    {
        bool none = name.Length == 0 || name == "none";
        string id = Math.Abs(name.GetHashCode()).ToString();
        string email = name.Replace(' ', '.').ToLowerInvariant() + "@example.com";
        if (service == "facebook")
            FacebookHost.Account = none ? null : new FacebookAccount { Id = id, Name = name, FirstName = name.Split(' ')[0], LastName = name.Substring(name.Split(' ')[0].Length).Trim(), Email = email };
        else
            GooglePlayHost.Account = none ? null : new GooglePlayAccount { Id = id, Name = name, Email = email };
        Console.WriteLine(service + " account: " + (none ? "none" : name));
    }

    // Adds TYPE on a new GameObject, under PARENT when given; runs no frame, so `set` can give the
    // fields before Start. Null public delegate fields get a callback that prints what they receive.
    static void Add(string typeName, string parent)
    {
        GameObject go = new GameObject(typeName);
        if (parent.Length > 0) go.transform.SetParent(GameObject.Find(parent)?.transform ?? throw new ArgumentException("no " + parent + " on screen"), false);
        Component c = go.AddComponent(FindType(typeName));
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, Callback(f.FieldType, f.Name));
    }

    // Sets TYPE.FIELD on the first such component, as the inspector would.
    static void Set(string target, string value)
    {
        int dot = target.LastIndexOf('.');
        object self = Instance(FindType(target.Substring(0, dot)));
        FieldInfo f = Scenes.Field(self, target.Substring(dot + 1));
        f.SetValue(self, Parse(f.FieldType, value));
    }

    // The first such component in the scene, else the type's Instance.
    static object Instance(Type type)
    {
        object self = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType)
            ?? type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null);
        if (self == null) throw new ArgumentException("no " + type.Name + " in the scene; add it first");
        return self;
    }

    // A GameObject's state: found among the active objects and their children.
    static void ShowObject(string name)
    {
        Transform t = GameObject.Find(name)?.transform ?? UnityEngine.Object.FindObjectsOfType<Transform>().Select(x => x.Find(name)).FirstOrDefault(x => x != null);
        if (t == null) { Console.WriteLine("no " + name); return; }
        Console.WriteLine(name + ": " + (t.gameObject.activeInHierarchy ? "active" : "inactive") + ", position " + t.position + ", rotation " + t.eulerAngles + ", scale " + t.localScale);
    }

    public static Type FindType(string name)
    {
        Type t = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name);
        if (t == null) throw new ArgumentException("no type " + name + " in the game's scripts");
        return t;
    }

    // Calls TYPE.METHOD with the arguments parsed by the parameter types; an Action parameter gets a
    // callback that prints what it receives. Words beyond the parameters join the first string one.
    public static object Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        Type type = FindType(target.Substring(0, dot));
        Func<ParameterInfo, bool> takesWord = p => !typeof(Delegate).IsAssignableFrom(p.ParameterType);
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(x => x.Name == target.Substring(dot + 1))
            .OrderBy(x => Math.Abs(x.GetParameters().Count(takesWord) - args.Length)).First();
        if (m.IsGenericMethodDefinition) m = m.MakeGenericMethod(typeof(string));
        object self = m.IsStatic ? null : Instance(type);
        var values = new List<object>();
        int next = 0, spare = Math.Max(0, args.Length - m.GetParameters().Count(takesWord));
        foreach (ParameterInfo p in m.GetParameters())
        {
            Type pt = p.ParameterType;
            if (typeof(Delegate).IsAssignableFrom(pt)) values.Add(Callback(pt, p.Name));
            else if (pt == typeof(IEnumerator)) values.Add(Coroutine(p.Name));
            else if (pt != typeof(string) && typeof(IEnumerable).IsAssignableFrom(pt)) { values.Add(new List<string>(args.Skip(next))); next = args.Length; }
            else if (next < args.Length)
            {
                int words = pt == typeof(string) ? 1 + spare : 1;
                if (pt == typeof(string)) spare = 0;
                values.Add(Parse(pt, string.Join(" ", args.Skip(next).Take(words))));
                next += words;
            }
            else values.Add(p.HasDefaultValue ? p.DefaultValue : null);
        }
        object result = m.Invoke(self, values.ToArray());
        if (m.ReturnType != typeof(void)) Console.WriteLine(m.Name + " returned: " + Show(result));
        foreach (object v in values) if (v is List<string> list) Console.WriteLine(m.Name + " left the list as: " + string.Join(" ", list));
        return result;
    }

    static object Parse(Type t, string s)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(Vector3)) { float[] v = s.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); return new Vector3(v[0], v[1], v[2]); }
        return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    static Delegate Callback(Type delegateType, string name)
    {
        MethodInfo invoke = delegateType.GetMethod("Invoke");
        var ps = invoke.GetParameters().Select(p => System.Linq.Expressions.Expression.Parameter(p.ParameterType, p.Name)).ToArray();
        var print = typeof(Host).GetMethod(nameof(Print), BindingFlags.NonPublic | BindingFlags.Static);
        var array = System.Linq.Expressions.Expression.NewArrayInit(typeof(object), ps.Select(p => System.Linq.Expressions.Expression.Convert(p, typeof(object))));
        var body = System.Linq.Expressions.Expression.Call(print, System.Linq.Expressions.Expression.Constant(name), array);
        return System.Linq.Expressions.Expression.Lambda(delegateType, body, ps).Compile();
    }

    // An IEnumerator parameter gets a coroutine that waits a second and says so.
    static IEnumerator Coroutine(string name)
    {
        Console.WriteLine(name + " started at " + Time.time.ToString("0.00") + " s");
        yield return new WaitForSeconds(1f);
        Console.WriteLine(name + " finished at " + Time.time.ToString("0.00") + " s");
    }

    static void Print(string name, object[] values)
    {
        Console.WriteLine(name + " received: " + string.Join(", ", values.Select(Show)));
    }

    static string Show(object v)
    {
        if (v == null) return "null";
        if (v is UnityEngine.Object o) return o.GetType().Name + " " + o.name;
        if (v is string || v.GetType().IsPrimitive) return v.ToString();
        try { return JsonConvert.SerializeObject(v, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, ContractResolver = new PlainData() }); }
        catch (Exception) { return v.ToString(); }
    }

    // Prints a callback's data: no delegates, engine objects by name.
    class PlainData : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
        {
            var p = base.CreateProperty(member, serialization);
            if (typeof(Delegate).IsAssignableFrom(p.PropertyType)) p.ShouldSerialize = _ => false;
            if (typeof(UnityEngine.Object).IsAssignableFrom(p.PropertyType)) p.Converter = new EngineObjectName();
            return p;
        }
    }

    class EngineObjectName : JsonConverter
    {
        public override bool CanConvert(Type t) { return typeof(UnityEngine.Object).IsAssignableFrom(t); }
        public override object ReadJson(JsonReader r, Type t, object e, JsonSerializer s) { throw new NotSupportedException(); }
        public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { w.WriteValue(Show(v)); }
    }

    // What a user would see: panels, texts, the pet and the rings below it.
    public static void Screen()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null) { Console.WriteLine("loading… (splash)"); return; }
        var panels = new List<string>();
        foreach (Transform t in canvas.transform) if (t.gameObject.activeSelf && t.childCount > 0 && !Under(t, g => g.alpha == 0)) panels.Add(t.name);
        Console.WriteLine("panels: " + string.Join(", ", panels));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text) && !Under(t.transform, g => g.alpha == 0)) Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " "));
        Console.WriteLine("buttons: " + string.Join(" ", ActiveButtons().Select(b => b.name)));
        GamePlayController gpc = GamePlayController.Instance;
        PlayerPrefsHandler prefs = GameManager.Instance.playerData;
        Console.WriteLine("level " + prefs.CurrentPlayerLevel + ", score " + ScoreManager.Instance.Score + ", best " + prefs.BestScore + ", revives " + prefs.ReviveCount + ", time scale " + Time.timeScale);
        if (GUI.Drawn.Count > 0) Console.WriteLine("gui: " + string.Join(" | ", GUI.Drawn));
        Character pet = gpc._player;
        if (pet == null) return;
        Vector3 p = pet.transform.position;
        Console.WriteLine(gpc._characterType + ": " + pet.myState + " at height " + p.y.ToString("0.0"));
        float petAngle = Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg;
        var rings = UnityEngine.Object.FindObjectsOfType<PlatformPiece>().Where(r => r.transform.position.y < p.y + 0.5f).OrderByDescending(r => r.transform.position.y).Take(3);
        foreach (PlatformPiece ring in rings)
        {
            var cells = new List<string>();
            foreach (Transform piece in ring.transform.GetChild(0))
            {
                string c = !piece.gameObject.activeSelf ? "." : piece.CompareTag("Obstacle") ? "X" : piece.CompareTag("CheckPoint") ? "F" : "#";
                float delta = Mathf.DeltaAngle(piece.eulerAngles.y, petAngle);
                cells.Add(Mathf.Abs(delta) <= 15f ? "[" + c + "]" : c);
            }
            Console.WriteLine("  ring " + ring.indexInList + " at " + ring.transform.position.y.ToString("0.0") + ": " + string.Join(" ", cells));
        }
        Console.WriteLine("  (# piece, . hole, X obstacle, F finish; [ ] is under the pet; drag to turn the tower)");
    }
}

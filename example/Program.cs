// The host, doing Unity's part: it registers the scenes (Scenes.cs), sets the platform to Android,
// runs frames of 1/30 s and reads one command a line from standard input, then runs a frame.
//   show                     every active Text as "name: text", every active Button as "[name]"
//   click NAME [N]           clicks the N-th (from 0) active object named NAME that has a Button
//   call TYPE METHOD [ARG..] calls a public method of the live component TYPE, prints what it returns
//   key escape               presses Escape for one frame
//   wait SECONDS             runs the frames of that many seconds
//   car lap|position|speed|wrongway VALUE   what the player's car reports (wrongway: 1 or 0)
//   pause                    OnApplicationPause true, then false
//   quit                     OnApplicationQuit, then exits (also at the end of the input)
// The spreadsheet service's address is the first argument, else $SHEET_SERVICE_URL.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float frameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Command(line)) return;
        Command("quit");
    }

    /// <summary>A new run: forgets every object, registers the scenes and loads scene 0.</summary>
    public static void Start(string serviceAddress = null)
    {
        Engine.Reset();
        GoogleSpreadsheetUtils.serviceAddress = serviceAddress ?? Environment.GetEnvironmentVariable("SHEET_SERVICE_URL") ?? "http://127.0.0.1:8090";
        Application.platform = RuntimePlatform.Android;
        SceneManager.scenes.Add(("Splash", Scenes.Splash));
        SceneManager.scenes.Add(("Logo", Scenes.Logo));
        SceneManager.scenes.Add(("GameScene", Scenes.GameScene));
        SceneManager.LoadScene(0);
        Engine.Frame(frameTime);
    }

    /// <summary>Runs one command, then a frame; false after quit.</summary>
    public static bool Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "show": Show(); break;
                case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0); break;
                case "call": Call(words[1], words[2], words.Skip(3).ToArray()); break;
                case "key": Input.down.Add(Enum.Parse<KeyCode>(words[1], true)); break;
                case "wait":
                    for (int i = Convert.ToInt32(float.Parse(words[1], CultureInfo.InvariantCulture) / frameTime); i > 0; i--) Engine.Frame(frameTime);
                    break;
                case "car": Car(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "pause":
                    Engine.SendToAll("OnApplicationPause", true);
                    Engine.SendToAll("OnApplicationPause", false);
                    break;
                case "quit":
                    Engine.SendToAll("OnApplicationQuit");
                    return false;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + line);
        }
        Engine.Frame(frameTime);
        return true;
    }

    static void Show()
    {
        foreach (var gameObject in GameObject.all.Where(g => g.activeInHierarchy))
        {
            var text = gameObject.GetComponent<Text>();
            if (text) Console.WriteLine(gameObject.name + ": " + text.text);
            if (gameObject.GetComponent<Button>()) Console.WriteLine("[" + gameObject.name + "]");
        }
    }

    static void Click(string name, int index)
    {
        var button = GameObject.all.Where(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>()).ElementAtOrDefault(index);
        if (button == null) { Console.WriteLine("no button " + name); return; }
        try { button.GetComponent<Button>().onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static void Call(string typeName, string methodName, string[] args)
    {
        var target = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour), true).FirstOrDefault(c => c.GetType().Name == typeName);
        foreach (var method in target?.GetType().GetMethods().Where(m => m.Name == methodName) ?? Enumerable.Empty<MethodInfo>())
        {
            var parameters = method.GetParameters();
            if (parameters.Length < args.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional)) continue;
            object[] values;
            try
            {
                values = parameters.Select((p, i) => i >= args.Length ? p.DefaultValue
                    : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            }
            catch (Exception) { continue; }
            try
            {
                var result = method.Invoke(target, values);
                if (method.ReturnType != typeof(void)) Console.WriteLine(Convert.ToString(result, CultureInfo.InvariantCulture));
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        Console.WriteLine("no method " + typeName + "." + methodName + " for " + args.Length + " arguments");
    }

    static void Car(string what, float value)
    {
        var car = GameObject.FindGameObjectWithTag("Player")?.GetComponent<IRDSCarControllerAI>();
        if (car == null) { Console.WriteLine("no car on the track"); return; }
        switch (what)
        {
            case "lap": car.lap = (int)value; break;
            case "position": car.position = (int)value; break;
            case "speed": car.speed = value; break;
            case "wrongway": car.wrongWay = value != 0f; break;
            default: Console.WriteLine("no car value " + what); break;
        }
    }
}

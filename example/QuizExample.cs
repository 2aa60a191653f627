// Does Unity's part for the scripts of src/, as the engine and their scene files would: builds each
// scene's objects in code, runs the frames (Start once, then Update every frame, about 60 a second),
// writes the screen to standard output when it changes and takes the player's commands, a line each,
// from standard input. dotnet run --project example -- [server address]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hosts the scripts of one scene at a time. Load builds the scene's objects, screen labels and
/// typed commands, and Frame drives them. Main feeds Frame from a reader thread through Input, and
/// the tests enqueue to Input directly.
/// </summary>
public class QuizExample
{
    /// <summary>
    /// Each Load passes this to the scene's new BrivoZaLogic as baseUrl, so every scene talks to
    /// the same server.
    /// </summary>
    public readonly string BaseUrl;
    /// <summary>
    /// A concurrent queue, because the reader thread in Main enqueues while Frame dequeues on the
    /// frame loop.
    /// </summary>
    public readonly ConcurrentQueue<string> Input = new ConcurrentQueue<string>();
    public string SceneName;
    /// <summary>
    /// Start and Update are called in this order. BrivoZaLogic is added first, so it runs before
    /// the scene's other scripts in each frame.
    /// </summary>
    public readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
    // Each label shown, with the object whose activity hides it.
    readonly List<KeyValuePair<Component, Component>> shown = new List<KeyValuePair<Component, Component>>();
    /// <summary>
    /// Keyed by the first word typed; each action gets the rest of the line, or an empty string if
    /// there is none. Load rebuilds the table.
    /// </summary>
    readonly Dictionary<string, Action<string>> commands = new Dictionary<string, Action<string>>();
    /// <summary>
    /// Load sets this to false, so the first Frame after a scene change calls Start.
    /// </summary>
    bool started;
    /// <summary>
    /// Load sets this to null, so the first screen of a new scene is always printed.
    /// </summary>
    string lastScreen;

    public QuizExample(string baseUrl)
    {
        BaseUrl = baseUrl;
    }

    public static void Main(string[] args)
    {
        var example = new QuizExample(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
        example.Load("LoginScene");
        bool ended = false;
        // Console.ReadLine blocks, so it runs on a background thread. Frames keep running while
        // the player types, and this thread does not keep the process alive.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                example.Input.Enqueue(line.Trim());
            }
            // ReadLine gives null once standard input closes. Volatile pairs this write with the
            // read in the frame loop.
            Volatile.Write(ref ended, true);
        }) { IsBackground = true }.Start();
        // Frames go on until input has ended and every queued line has been run, so piped commands
        // all take effect. The 16 ms sleep gives about 60 frames a second.
        while (!Volatile.Read(ref ended) || !example.Input.IsEmpty)
        {
            example.Frame();
            Thread.Sleep(16);
        }
    }

    public void Load(string name)
    {
        SceneName = name;
        Scripts.Clear();
        shown.Clear();
        commands.Clear();
        started = false;
        lastScreen = null;
        // A fresh BrivoZaLogic is made for each scene and shared by that scene's scripts through
        // ProGamer. State that must outlive a scene change has to be static, as
        // GameUpdaterLogic.ViewdGameID is.
        var proGamer = new BrivoZaLogic { baseUrl = BaseUrl };
        Scripts.Add(proGamer);
        // A name not listed here leaves only BrivoZaLogic, with no labels and no commands.
        switch (name)
        {
            case "LoginScene":
                var login = new LoginPanelLogic { ProGamer = proGamer, InputEmailAddress = new InputField { name = "InputEmailAddress" },
                    InputPassword = new InputField { name = "InputPassword" } };
                Add(login, login.InputEmailAddress, login.InputPassword);
                // Typing "email x" sets the field's text to "x", as the player's typing would. The
                // other commands call the click handlers directly.
                commands["email"] = text => login.InputEmailAddress.text = text;
                commands["password"] = text => login.InputPassword.text = text;
                commands["login"] = text => login.ButtonLoginClick();
                commands["register"] = text => login.ButtonRegisterClick();
                break;
            case "GamesListScene":
                var list = new GamesListPanelLogic { ProGamer = proGamer, TextCash = new Text { name = "TextCash" },
                    ButtonGamePractice = new ButtonGame { ProGamer = proGamer, TextLabel = new Text { name = "ButtonGamePractice", text = "Practice" } },
                    ButtonGameReal = new ButtonGame { ProGamer = proGamer, TextLabel = new Text { name = "ButtonGameReal", text = "Real money" } } };
                Add(list, list.ButtonGamePractice.TextLabel, list.ButtonGameReal.TextLabel, list.TextCash);
                // The game buttons are scripts in their own right, so they are added to get Start
                // and Update too.
                Scripts.Add(list.ButtonGamePractice);
                Scripts.Add(list.ButtonGameReal);
                commands["practice"] = text => list.ButtonGamePractice.ButtonClick();
                commands["real"] = text => list.ButtonGameReal.ButtonClick();
                break;
            case "PlayMatchScene":
                var updater = new GameUpdaterLogic { ProGamer = proGamer, TextQuestion = new Text { name = "TextQuestion" },
                    TextLeaderList = new Text { name = "TextLeaderList" }, TheAudioSource = new AudioSource(),
                    NewQuestionClip = new AudioClip { name = "NewQuestionClip" }, TimeNearlyUpClip = new AudioClip { name = "TimeNearlyUpClip" },
                    CorrectAnswerClip = new AudioClip { name = "CorrectAnswerClip" }, IncorrectAnswerClip = new AudioClip { name = "IncorrectAnswerClip" } };
                // The answer buttons are added after this, so the screen lists TextQuestion,
                // TextLeaderList, then ButtonAnswer1 to ButtonAnswer4, which is the order one test
                // matches.
                Add(updater, updater.TextQuestion, updater.TextLeaderList);
                updater.ButtonAnswer1 = AnswerButton(updater, 1);
                updater.ButtonAnswer2 = AnswerButton(updater, 2);
                updater.ButtonAnswer3 = AnswerButton(updater, 3);
                updater.ButtonAnswer4 = AnswerButton(updater, 4);
                break;
            case "GameOverScene":
                var gameOver = new GameOverPanelLogic { ProGamer = proGamer, TextWinner = new Text { name = "TextWinner" } };
                Add(gameOver, gameOver.TextWinner);
                commands["done"] = text => gameOver.ButtonDoneClick();
                break;
        }
    }

    /// <summary>
    /// Every label is paired with itself, so a label is hidden only when its own object is
    /// inactive.
    /// </summary>
    void Add(MonoBehaviour script, params Component[] labels)
    {
        Scripts.Add(script);
        shown.AddRange(labels.Select(label => new KeyValuePair<Component, Component>(label, label)));
    }

    /// <summary>Answer buttons are hidden until the first question shows them.</summary>
    ButtonAnswer AnswerButton(GameUpdaterLogic updater, int index)
    {
        var button = new ButtonAnswer { name = "ButtonAnswer" + index, ProGamer = updater.ProGamer, TheUpdater = updater,
            TextLabel = new Text { name = "ButtonAnswer" + index } };
        // The button starts inactive, and its label is paired with the button, so the answer text
        // appears only once the button's object is activated.
        button.gameObject.SetActive(false);
        Scripts.Add(button);
        shown.Add(new KeyValuePair<Component, Component>(button.TextLabel, button));
        commands[index.ToString()] = text =>
        {
            // Typing 1 to 4 while the button is hidden prints a note instead of clicking.
            if (button.gameObject.activeSelf)
            {
                button.ButtonClick();
            }
            else
            {
                Console.WriteLine("No question is shown.");
            }
        };
        return button;
    }

    /// <summary>One frame: Start on the scene's first, the commands typed since the last, Update, the
    /// screen, then the scene that LoadLevel asked for.</summary>
    public void Frame()
    {
        if (!started)
        {
            started = true;
            // Call skips any script that has no Start, and this runs before the frame's commands.
            Scripts.ForEach(script => Call(script, "Start"));
        }
        string line;
        while (Input.TryDequeue(out line))
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            Action<string> command;
            if (commands.TryGetValue(words[0], out command))
            {
                // The action runs through Call, so an exception in a handler is logged and the
                // frame continues.
                Call(() => command(words.Length > 1 ? words[1] : string.Empty));
            }
            else
            {
                // An unknown word prints the words this scene accepts.
                Console.WriteLine(SceneName + " takes: " + string.Join(", ", commands.Keys));
            }
        }
        Scripts.ForEach(script => Call(script, "Update"));
        // Shows a header, then "  name: text" for each label whose paired object is active.
        // Continuation lines are indented and trailing whitespace is trimmed: "1) Ann: 1\n2) Bob:
        // 0\n" becomes "  TextWinner: 1) Ann: 1\n    2) Bob: 0\n".
        string screen = "[" + SceneName + "]\n" + string.Concat(shown.Where(label => label.Value.gameObject.activeSelf)
            .Select(label => "  " + label.Key.name + ": " + Text(label.Key).Replace("\n", "\n    ").TrimEnd() + "\n"));
        // The screen is written only when it changes, so sixty identical frames print once.
        if (screen != lastScreen)
        {
            Console.Write(lastScreen = screen);
        }
        // The scene change comes after this frame's Update and screen, so every script of the old
        // scene finishes the frame.
        string level = Application.levelToLoad;
        if (level != null)
        {
            Application.levelToLoad = null;
            Load(level);
        }
    }

    static string Text(Component label)
    {
        var text = label as Text;
        // A label that is neither a Text nor an InputField fails this cast.
        return text != null ? text.text : ((InputField)label).text;
    }

    static void Call(MonoBehaviour script, string method)
    {
        // Looks the method up by name, public or not, as Unity's messages are. Invoke passes no
        // arguments, so only a parameterless method can be called.
        MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (found != null)
        {
            Call(() => found.Invoke(script, null));
        }
    }

    /// <summary>As in Unity, an exception from a script is logged and the frame goes on.</summary>
    static void Call(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Invoke wraps the script's exception in a TargetInvocationException, so the inner one
            // is logged.
            Debug.Log(e is TargetInvocationException ? e.InnerException : e);
        }
    }
}

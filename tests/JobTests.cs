/*
 * Each test calls Start to launch a QuizServer and a QuizExample on the login scene, queues typed
 * lines with Type, and pumps frames with RunUntil until a condition holds or its deadline fails
 * the test. Everything the example prints goes to screen, so assertions match the printed screen,
 * sounds and notes. LogInToTheList and JoinPractice chain the steps several tests share. Dispose
 * puts back the console and culture and stops the server.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// The scripts keep static state (credentials, game IDs, the scene asked for) and write to the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of ../shared/JOBS.md, typed into the example's scenes as a player would, against
/// the stand-in server on a free loopback port.</summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Holds all standard output since Start. Count searches it, and RunUntil prints it when a wait
    /// times out.
    /// </summary>
    readonly StringWriter screen = new StringWriter();
    /// <summary>
    /// Saved before any test replaces the console or the culture, so Dispose can restore them.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly CultureInfo culture = CultureInfo.CurrentCulture;
    QuizServer server;
    QuizExample example;

    /// <summary>
    /// Dispose stops the server made here, so each test calls Start before anything else.
    /// </summary>
    void Start(double lead = 20, double question = 10, double gap = 4)
    {
        // Port 0 makes the system pick a free port, which the probe releases for the server to
        // bind.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server = new QuizServer(prefix, lead, question, gap);
        server.Start();
        Console.SetOut(screen);
        // Debug.Log writes to standard error, so script logs are dropped unless a test sets its
        // own writer.
        Console.SetError(TextWriter.Null);
        example = new QuizExample(prefix);
        example.Load("LoginScene");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
        server.Stop();
    }

    void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            example.Input.Enqueue(line);
        }
    }

    void RunUntil(Func<bool> done, double seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        // done is checked before each frame, so a condition that already holds runs no frame.
        while (!done())
        {
            Assert.True(DateTime.Now < end, "timed out on " + example.SceneName + ":\n" + screen);
            example.Frame();
            Thread.Sleep(16);
        }
    }

    T Script<T>()
    {
        // Single fails if the current scene has no script of this type, or more than one.
        return example.Scripts.OfType<T>().Single();
    }

    GamesListPanelLogic LogInToTheList()
    {
        Type("email ann@quiz.example", "password ann&pass", "login");
        // Also waits for the real-money button to hold a game, so the list has been read before
        // the caller uses it.
        RunUntil(() => example.SceneName == "GamesListScene" && Script<GamesListPanelLogic>().ButtonGameReal.vGame != null);
        return Script<GamesListPanelLogic>();
    }

    void JoinPractice()
    {
        LogInToTheList();
        Type("practice");
        RunUntil(() => example.SceneName == "PlayMatchScene");
    }

    int Count(string text)
    {
        // Escaping makes text such as "(sound) NewQuestionClip" match literally.
        return Regex.Matches(screen.ToString(), Regex.Escape(text)).Count;
    }

    [Fact]
    public void LogInLoadsTheGamesListForTheRightPasswordOnly()
    {
        Start();
        Type("email ann@quiz.example", "password wrong", "login");
        DateTime wait = DateTime.Now.AddSeconds(1);
        RunUntil(() => DateTime.Now > wait);
        Assert.Equal("LoginScene", example.SceneName);
        LogInToTheList();
        // With the server gone, each failed request is logged once, not on every frame.
        server.Stop();
        var log = new StringWriter();
        Console.SetError(log);
        example.Load("LoginScene");
        Type("email ann@quiz.example", "password ann&pass", "login");
        wait = DateTime.Now.AddSeconds(1);
        RunUntil(() => DateTime.Now > wait);
        Assert.Single(Regex.Matches(log.ToString(), "Response: "));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void RegisterOpensTheSignUpAddress()
    {
        Start();
        Type("register");
        RunUntil(() => screen.ToString().Contains("open http://www.quiz-signup.example"));
    }

    [Fact]
    public void TheGamesListHoldsTheServersGamesAndTheCredits()
    {
        Start();
        GamesListPanelLogic list = LogInToTheList();
        // The first list request makes the practice game and then the real one, as games 1 and 2.
        Assert.Equal(1, list.ButtonGamePractice.vGame.ID);
        Assert.Equal(2, list.ButtonGameReal.vGame.ID);
        RunUntil(() => screen.ToString().Contains("TextCash: 25.00"));
    }

    [Fact]
    public void AStartedGameIsRefusedAndTheNewListIsJoined()
    {
        // With a 2-second lead, game 1 has started by 2.5 s, so the first click is refused. The
        // refreshed list makes practice game 3, and the second click joins it.
        Start(lead: 2);
        GamesListPanelLogic list = LogInToTheList();
        DateTime started = DateTime.Now.AddSeconds(2.5);
        RunUntil(() => DateTime.Now > started);
        Type("practice");
        RunUntil(() => list.ButtonGamePractice.vGame.ID == 3);
        Assert.Equal("GamesListScene", example.SceneName);
        Type("practice");
        RunUntil(() => example.SceneName == "PlayMatchScene");
        Assert.Equal(3, GameUpdaterLogic.ViewdGameID);
    }

    [Fact]
    public void AMatchCountsDownShowsEachQuestionOnceAndEndsOnTheGameOverScene()
    {
        Start(lead: 3, question: 3, gap: 3);
        // The server writes numbers such as "12.5" in invariant form, so a German culture checks
        // that the scripts do not read them with a comma separator.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        JoinPractice();
        RunUntil(() => example.SceneName == "GameOverScene", 30);
        Assert.Matches(@"TextQuestion: \[GAME STARTS IN...\d SECONDS\]", screen.ToString());
        Assert.Matches(@"TextQuestion: Which planet is the largest\? \(\d\)\n  TextLeaderList: Ann 0\n  ButtonAnswer1: Mars\n"
            + "  ButtonAnswer2: Jupiter\n  ButtonAnswer3: Venus\n  ButtonAnswer4: Earth\n", screen.ToString());
        Assert.Contains("TextQuestion: [PLEASE WAIT AND BE READY]", screen.ToString());
        // There are three questions, so three new-question sounds.
        Assert.Equal(3, Count("(sound) NewQuestionClip"));
        Assert.Equal(GameUpdaterLogic.ViewdGameID, GameOverPanelLogic.GameID);
    }

    [Fact]
    public void TheRightAnswerScoresWithItsClipAndAWrongOneHasItsOwn()
    {
        Start(lead: 2, question: 4, gap: 2);
        JoinPractice();
        ButtonAnswer button = Script<GameUpdaterLogic>().ButtonAnswer1;
        RunUntil(() => button.gameObject.activeSelf);
        BrivoZaLogic.GameQuestion first = button.vQuestion;
        Type(first.CorrectIndex.ToString());
        RunUntil(() => screen.ToString().Contains("TextLeaderList: Ann 1"));
        Assert.Equal(1, Count("(sound) CorrectAnswerClip"));
        RunUntil(() => button.gameObject.activeSelf && button.vQuestion.ID != first.ID, 15);
        // CorrectIndex % 4 + 1 picks the next answer round the four, so it is always wrong: 2
        // gives 3, and 4 gives 1.
        Type((button.vQuestion.CorrectIndex % 4 + 1).ToString());
        RunUntil(() => screen.ToString().Contains("(sound) IncorrectAnswerClip"));
    }

    [Fact]
    public void TheFinalStandingsRankThePlayersAndDoneReturnsToTheList()
    {
        Start(lead: 2, question: 3, gap: 1);
        JoinPractice();
        // Bob joins the same game straight through act 11. He never answers, so he stays at 0
        // below Ann.
        new HttpClient().GetStringAsync(Script<BrivoZaLogic>().baseUrl + "StateRequest.aspx?act=11&pr1="
            + GameUpdaterLogic.ViewdGameID + "&uid=bob@quiz.example&upa=bob-pass").Wait();
        ButtonAnswer button = Script<GameUpdaterLogic>().ButtonAnswer1;
        RunUntil(() => button.gameObject.activeSelf);
        Type(button.vQuestion.CorrectIndex.ToString());
        RunUntil(() => example.SceneName == "GameOverScene", 20);
        RunUntil(() => Script<GameOverPanelLogic>().TextWinner.text != "");
        Assert.Equal("1) Ann: 1\n2) Bob: 0\n", Script<GameOverPanelLogic>().TextWinner.text);
        Type("done");
        RunUntil(() => example.SceneName == "GamesListScene");
    }
}

// Stands in for the quiz game's server, which can't be had here: it answers StateRequest.aspx as
// BrivoZaLogic asks it and parses its replies, from two fixed accounts and three fixed questions.
// dotnet run --project stubs/QuizServer -- [prefix] [lead] [question] [gap]  (timings in seconds)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class QuizServer
{
    class Account
    {
        public int ID;
        public string Email, Password, DisplayName, Credits;
    }

    class Player
    {
        public Account Account;
        public int Score;
        public string LastAnswer = "-";
        public int AnsweredQuestion = -1;
    }

    class Game
    {
        public int ID;
        public DateTime Start;
        public List<Player> Players = new List<Player>();
    }

    static readonly Account[] accounts =
    {
        new Account { ID = 1, Email = "ann@quiz.example", Password = "ann&pass", DisplayName = "Ann", Credits = "25.00" },
        new Account { ID = 2, Email = "bob@quiz.example", Password = "bob-pass", DisplayName = "Bob", Credits = "5.00" },
    };

    // Text, four answers, and the number of the correct one.
    static readonly string[][] questions =
    {
        new[] { "Which planet is the largest?", "Mars", "Jupiter", "Venus", "Earth", "2" },
        new[] { "How many legs has a spider?", "Eight", "Six", "Ten", "Four", "1" },
        new[] { "What is frozen water called?", "Steam", "Dew", "Ice", "Mist", "3" },
    };

    const int MaxAllowedPlayers = 10;

    readonly HttpListener listener = new HttpListener();
    readonly TimeSpan lead, question, gap;
    readonly Dictionary<int, Game> games = new Dictionary<int, Game>();
    readonly Game[] newest = new Game[2]; // practice, real money

    public QuizServer(string prefix, double lead, double question, double gap)
    {
        listener.Prefixes.Add(prefix);
        this.lead = TimeSpan.FromSeconds(lead);
        this.question = TimeSpan.FromSeconds(question);
        this.gap = TimeSpan.FromSeconds(gap);
    }

    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
        Func<int, double, double> seconds = (i, byDefault) => args.Length > i ? double.Parse(args[i], CultureInfo.InvariantCulture) : byDefault;
        new QuizServer(prefix, seconds(1, 20), seconds(2, 10), seconds(3, 4)).Start();
        Console.WriteLine("Quiz server stand-in on " + prefix + " (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        });
    }

    public void Stop()
    {
        listener.Close();
    }

    void Answer(HttpListenerContext context)
    {
        var query = context.Request.QueryString;
        string reply = context.Request.Url.AbsolutePath.EndsWith("/StateRequest.aspx")
            ? Reply(query["act"], query["pr1"], query["pr2"], query["uid"] ?? "", query["upa"])
            : null;
        byte[] body = Encoding.UTF8.GetBytes(reply ?? "Not found");
        context.Response.StatusCode = reply == null ? 404 : 200;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    string Reply(string act, string pr1, string pr2, string uid, string upa)
    {
        Account account = accounts.FirstOrDefault(a => a.Email == uid);
        string name = account != null ? account.DisplayName : uid == "" ? "-" : uid;
        Account known = account != null && account.Password == upa ? account : null;
        DateTime now = DateTime.Now;
        int gameID;
        Game game = null;
        lock (games)
        {
            if (int.TryParse(pr1, out gameID))
            {
                games.TryGetValue(gameID, out game);
            }
            Player player = game == null || known == null ? null : game.Players.FirstOrDefault(p => p.Account == known);
            switch (act)
            {
                case "2": // Login
                    return Join("Login", name, (known != null).ToString());
                case "10": // GetListOfGames
                    string credits = known != null ? known.Credits : "0.00";
                    return Join("GetListOfGames", name, string.Join("/////", Enumerable.Range(0, 2).Select(kind => Newest(kind, now))
                        .Select(newGame => Fields(newGame.ID, newGame.Start.ToString("s"), credits))));
                case "11": // JoinGame
                    bool joins = known != null && game != null && now < game.Start
                        && (player != null || game.Players.Count < MaxAllowedPlayers);
                    if (joins && player == null)
                    {
                        game.Players.Add(new Player { Account = known });
                    }
                    return Join("JoinGame", name, joins.ToString());
                case "13": // SubmitGameAnswer
                    double unused;
                    int open = OpenQuestion(game, now, out unused), answer;
                    if (player != null && open >= 0 && player.AnsweredQuestion != open && int.TryParse(pr2, out answer))
                    {
                        player.AnsweredQuestion = open;
                        player.LastAnswer = answer.ToString();
                        player.Score += questions[open][5] == player.LastAnswer ? 1 : 0;
                    }
                    return PlayingGame(game, name, now);
                case "12": // GetPlayingGame
                    return PlayingGame(game, name, now);
                case "14": // GetGameOver
                    return game == null ? "None" : Join("GetGameOver", name, game.ID.ToString(), Players(game));
                default:
                    return "None";
            }
        }
    }

    /// <summary>The newest game of a kind, made anew once the one before has started.</summary>
    Game Newest(int kind, DateTime now)
    {
        if (newest[kind] == null || now >= newest[kind].Start)
        {
            newest[kind] = new Game { ID = games.Count + 1, Start = now + lead };
            games.Add(newest[kind].ID, newest[kind]);
        }
        return newest[kind];
    }

    DateTime End(Game game)
    {
        return game.Start + TimeSpan.FromTicks((question + gap).Ticks * questions.Length);
    }

    /// <summary>The index of the question that is open, or -1 while none is.</summary>
    int OpenQuestion(Game game, DateTime now, out double secondsLeft)
    {
        secondsLeft = 0;
        if (game == null || now < game.Start || now >= End(game))
        {
            return -1;
        }
        long slot = (question + gap).Ticks, elapsed = (now - game.Start).Ticks;
        secondsLeft = (question - TimeSpan.FromTicks(elapsed % slot)).TotalSeconds;
        return secondsLeft > 0 ? (int)(elapsed / slot) : -1;
    }

    string PlayingGame(Game game, string name, DateTime now)
    {
        if (game == null)
        {
            return "None";
        }
        double secondsLeft;
        int open = OpenQuestion(game, now, out secondsLeft);
        string reply = Join("GetPlayingGame", name,
            Fields(game.ID, now >= game.Start, now >= End(game), End(game).ToString("s"), MaxAllowedPlayers,
                game.Start.ToString("s"), Number(Math.Max(0, (game.Start - now).TotalSeconds))),
            Players(game));
        return open < 0 ? reply : Join(reply, Fields(open + 1, questions[open][0], questions[open][1], questions[open][2],
            questions[open][3], questions[open][4], questions[open][5], Number(secondsLeft)));
    }

    /// <summary>The players, highest score first.</summary>
    static string Players(Game game)
    {
        return string.Join("/////", game.Players.OrderByDescending(p => p.Score)
            .Select(p => Fields(p.Account.ID, p.Score, p.Account.DisplayName, p.LastAnswer)));
    }

    static string Number(double value)
    {
        return value.ToString("0.0", CultureInfo.InvariantCulture);
    }

    static string Join(params string[] sections)
    {
        return string.Join("|||||", sections);
    }

    static string Fields(params object[] fields)
    {
        return string.Join("%%%%%", fields);
    }
}

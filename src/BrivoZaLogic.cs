/*
 * Drives a question game's traffic with one web endpoint: public request methods build a query URL
 * from a numeric action code and the stored credentials, start a Unity WWW request, and keep it as
 * the single tracked data request. Each frame Update polls that request; once done, the first
 * section of the reply names its kind, which picks one of the nested parsers, and the parsed
 * object goes to the matching event with a null sender. Replies are plain text in three levels:
 * sections split by "|||||", entries by "/////" and fields by "%%%%%". Every parser reads fixed
 * positions at those levels. A second request started in Start is read once by the timed update,
 * which shares the reply-kind field with the response check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Meant to sit on a GameObject so Unity calls Start once and Update every frame; every event below
/// is raised from inside Update.
/// </summary>
public class BrivoZaLogic : MonoBehaviour   {


    public delegate void LoggedInHandler(object sender, LoginResult loginResult);


    /// <summary>
    /// Raised for a reply whose first section is "Login", even when parsing failed, in which case
    /// WasSuccessfull is false.
    /// </summary>
    public event LoggedInHandler OnLoggedIn;


    public delegate void GameListReceived(object sender, GameList gameList);


    /// <summary>
    /// Raised for a "GetListOfGames" reply; the list may be empty or partial if a game entry failed
    /// to parse.
    /// </summary>
    public event GameListReceived OnGameListReceived;




    public delegate void JoinGameHandler(object sender, JoinGameResult joinResult);


    public event JoinGameHandler OnJoinedGame;




    public delegate void PlayingGameHandler(object sender, PlayingGame aPlayingGame);


    /// <summary>
    /// Raised only when the reply parses at least through its players; a failure before that drops
    /// the reply without raising.
    /// </summary>
    public event PlayingGameHandler OnPlayingGame;


    public delegate void GameOverHandler(object sender, GameOver aGameOver);


    /// <summary>
    /// Raised only when the ID and every player parse; otherwise the reply is dropped silently.
    /// </summary>
    public event GameOverHandler OnGameOver;


 

    /// <summary>
    /// Started in Start and set to null after its first reply is read; nothing else reassigns it.
    /// </summary>
    private WWW wwwUpdaterTimer;
    /// <summary>
    /// Each request method replaces this reference. It is set to null once its reply is handled or
    /// fails, after which polling skips it until the next request.
    /// </summary>
    private WWW wwwDataRequester;
    /// <summary>
    /// Reply kind of the last handled data reply. It is written in wwwCheckForRequestResponses and
    /// read afterwards in wwwDoTimedUpdate in the same frame.
    /// </summary>
    StateUpdateRequestType currentWWPhase = StateUpdateRequestType.None;

    /// <summary>
    /// Public, so a value set in the Inspector replaces this one. Start reads it once and request
    /// methods read it on each call; paths are appended directly, so it must end with a slash.
    /// </summary>
    public string baseUrl = "http://quiz.example/";
    /// <summary>
    /// Delimiters for the three levels of reply text; each nested parser keeps its own copies,
    /// which must stay equal to these.
    /// </summary>
    private string seperator = "|||||";
    private string subSeperator = "/////";
    private string subsubSeperator = "%%%%%";

    // Use this for initialization
    void Start () 
    {
        // Assigned unconditionally, so a request made from another script before this component's
        // Start is replaced. This request carries no action code or credentials, and its reply is
        // dropped unless its first section names a handled kind.
        wwwUpdaterTimer = new WWW(baseUrl + "StateRequest.aspx");
        wwwDataRequester = new WWW(baseUrl + "StateRequest.aspx");
    }
    /// <summary>
    /// The integer value is sent as the act parameter, so members must keep their positions; for
    /// instance Login is 2 and GetListOfGames is 10.
    /// </summary>
    public enum ActionRequestType
    {
        NoAction = 0,
        Register = 1,
        Login,
        JoinAuction,
        PlaceBid,
        SendChat,
        GetLeaderboard,
        GetAuctionFull,
        GetMyAlerts,
        RequestFunds,
        GetListOfGames,
        JoinGame,
        GetPlayingGame,
        SubmitGameAnswer,
        GetGameOver
    }

    /// <summary>
    /// Reply kinds are matched by member name against the first reply section, not by value, so
    /// renaming a member breaks routing. Values differ from ActionRequestType: Login is 3 here but
    /// 2 there.
    /// </summary>
    public enum StateUpdateRequestType
    {
        None = 0,
        GetAuctionGameFull,
        GetLeaderboard,
        Login,
        Register,
        JoinAuction,
        GetMyAlerts,
        GetListOfGames,
        JoinGame,
        GetPlayingGame,
        GetGameOver
    }


    public class GameOver
    {
        public int ID;


        public List<GamePlayer> AllPlayers;


        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// Reads only the first field of section 2's first entry as ID, then one GamePlayer per
        /// entry of section 3. A missing section or bad number throws to the caller, which then
        /// raises no event.
        /// </summary>
        static public GameOver GetGameFromText(string text)
        {
            GameOver aGameOver = new GameOver();
            aGameOver.AllPlayers = new List<GamePlayer>();

            // RemoveEmptyEntries drops empty sections, so an empty section shifts every later
            // index down by one and the parser reads the wrong section or runs off the end.
            string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);
            string[] questionsAndPlayers;

            // PLAYING GAME
            string[] gamePlayingGameLine = atext[2].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
            string[] gameLines = gamePlayingGameLine[0].Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);

            aGameOver.ID = int.Parse(gameLines[0]);

            questionsAndPlayers = atext[3].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < questionsAndPlayers.Length; i++)
            {
                GamePlayer thisPlayer = GamePlayer.GetPlayerFromText(questionsAndPlayers[i]);
                print("game over player ID " + thisPlayer.ID + " " + thisPlayer.DisplayName);
                aGameOver.AllPlayers.Add(thisPlayer);
            }

            return aGameOver;
        }

    }

    public class PlayingGame
    {
        public int ID;
        public DateTime StartDate;
        public bool HasStarted;
        public bool HasEnded;
        public DateTime EndDate;
        public int MaxAllowedPlayers;



        public List<GamePlayer> AllPlayers;

        public List<GameQuestion> AllGameQuestions;

        public double SecondsUntilStart;


        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// Section 2's first entry holds seven fields in this order: ID, HasStarted, HasEnded,
        /// EndDate, MaxAllowedPlayers, StartDate, SecondsUntilStart. Section 3 holds players and
        /// section 4 questions.
        /// </summary>
        static public PlayingGame GetGameFromText(string text)
        {
            PlayingGame aPlayingGame = new PlayingGame();
            aPlayingGame.AllPlayers = new List<GamePlayer>();
            aPlayingGame.AllGameQuestions = new List<GameQuestion>();

            string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);
            string[] questionsAndPlayers;

            // PLAYING GAME
            string[] gamePlayingGameLine = atext[2].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
            string[] gameLines = gamePlayingGameLine[0].Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);

            aPlayingGame.ID = int.Parse(gameLines[0]);
            // Boolean.Parse accepts only true or false, in any letter case; anything else throws,
            // and the caller drops the whole reply.
            aPlayingGame.HasStarted = Boolean.Parse(gameLines[1]);
            aPlayingGame.HasEnded = Boolean.Parse(gameLines[2]);
            // Dates and the double use the invariant culture, so a device locale with comma
            // decimals still reads a value such as 12.5 correctly.
            aPlayingGame.EndDate = DateTime.Parse(gameLines[3], CultureInfo.InvariantCulture);
            aPlayingGame.MaxAllowedPlayers = int.Parse(gameLines[4]);
            aPlayingGame.StartDate = DateTime.Parse(gameLines[5], CultureInfo.InvariantCulture);
            aPlayingGame.SecondsUntilStart = double.Parse(gameLines[6], CultureInfo.InvariantCulture);



            // Player failures are not caught here, so one bad player entry loses the whole
            // snapshot.
            questionsAndPlayers = atext[3].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < questionsAndPlayers.Length; i++)
            {
                GamePlayer thisPlayer = GamePlayer.GetPlayerFromText(questionsAndPlayers[i]);
                print("game player ID " + thisPlayer.ID + " " + thisPlayer.DisplayName);
                aPlayingGame.AllPlayers.Add(thisPlayer);
            }

            // A reply with no section 4 throws on atext[4] and lands in the catch, leaving an
            // empty question list. A bad question stops the loop but keeps the questions already
            // added.
            try
            {
                print("xxxxxx11 " + atext[4]);
                questionsAndPlayers = atext[4].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
                // Questions sent before HasStarted is true are split but not parsed, so
                // AllGameQuestions stays empty until then.
                if (aPlayingGame.HasStarted)
                {
                    for (int i = 0; i < questionsAndPlayers.Length; i++)
                    {
                        GameQuestion thisQ = GameQuestion.GetQuestionFromText(questionsAndPlayers[i]);
                        print("game question ID " + thisQ.ID + " " + thisQ.QuestionText + "TIME " + thisQ.TotalSecondsRemaining.ToString("f0"));
                        aPlayingGame.AllGameQuestions.Add(thisQ);
                    }
                }
            }
            catch (Exception aex)
            {
                print ("Err: " + aex.ToString());
            }
            print("xxxxxx222");
            print("Found game ID " + aPlayingGame.ID);

            return aPlayingGame;
        }

    }

    public class GamePlayer
    {
        public int ID;
        public int Score;
        public string DisplayName;
        public string LastAnswer;

        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// Fields are positional: ID, Score, DisplayName, LastAnswer. Empty fields are removed, so
        /// "7%%%%%40%%%%%Ann%%%%%" with an empty answer yields three fields and atext[3] throws.
        /// </summary>
        static public GamePlayer GetPlayerFromText(string text)
        {
            GamePlayer aPlayer = new GamePlayer();
            string[] atext = text.Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);
            aPlayer.ID = int.Parse(atext[0]);
            aPlayer.Score = int.Parse(atext[1]);
            aPlayer.DisplayName = atext[2];
            aPlayer.LastAnswer = atext[3];
            print("Found player ID " + aPlayer.ID + " " + aPlayer.LastAnswer);
            return aPlayer;
        }
    }

    public class GameQuestion
    {
        public int ID;
        public string QuestionText;
        public string Answer1;
        public string Answer2;
        public string Answer3;
        public string Answer4;
        public int CorrectIndex;
        public double TotalSecondsRemaining;

        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// Eight positional fields: ID, question text, four answers, CorrectIndex and the seconds
        /// remaining. An empty field shifts the rest left, so a later index or number parse fails.
        /// </summary>
        static public GameQuestion GetQuestionFromText(string text)
        {
            GameQuestion aQuestion = new GameQuestion();
            print("DOING " + text);
            string[] atext = text.Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);
            aQuestion.ID = int.Parse(atext[0]);
            aQuestion.QuestionText = atext[1];
            aQuestion.Answer1 = atext[2];
            aQuestion.Answer2 = atext[3];
            aQuestion.Answer3 = atext[4];
            aQuestion.Answer4 = atext[5];
            aQuestion.CorrectIndex = int.Parse(atext[6]);
            aQuestion.TotalSecondsRemaining = double.Parse(atext[7], CultureInfo.InvariantCulture);
            print("Found question ID " + aQuestion.ID);
            return aQuestion;
        }
    }


    public class GameList
    {
        public List<Game> AllGames;


        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// Games are the entries of section 2. Any failure ends the loop silently, so the list
        /// holds every game parsed before the bad entry, possibly none.
        /// </summary>
        static public GameList GetGameListFromText(string text)
        {
            GameList aGameList = new GameList();
            aGameList.AllGames = new List<Game>();
            try
            {
                string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);

                string[] gameEntries = atext[2].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < gameEntries.Length; i++)
                {
                    Game aGame = Game.GetGameFromText(gameEntries[i]);
                    aGameList.AllGames.Add(aGame);
                    Debug.Log("Conver: " + aGameList.AllGames.Count);
                }
            }
            catch
            {
            }
            return aGameList;
        }
    }

    public class Game
    {
        public int ID;
        public DateTime StartDate;
        public string CurrentCredits;

        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// Three fields: ID, StartDate read with the invariant culture, and CurrentCredits kept as
        /// raw text.
        /// </summary>
        static public Game GetGameFromText(string text)
        {
            Game aGame = new Game();
            string[] atext = text.Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);
            aGame.ID = int.Parse(atext[0]);
            aGame.StartDate = DateTime.Parse(atext[1], CultureInfo.InvariantCulture);
            aGame.CurrentCredits = atext[2];
            print("Found game ID " + aGame.ID);
            return aGame;
        }
    }


   

    public class LoginResult
    {
        public bool WasSuccessfull;
        public string DisplayName;


        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// DisplayName comes from the first field of section 1 and WasSuccessfull from the first
        /// field of section 2. Failures are swallowed, so "Login|||||Ann" gives DisplayName Ann and
        /// WasSuccessfull false, because atext[2] throws.
        /// </summary>
        static public LoginResult GetResultFromText(string text)
        {
            LoginResult aResult = new LoginResult();
            try
            {
                string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);


                string[] sectionEntries = atext[1].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
                string[] entryFields = sectionEntries[0].Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);

                aResult.DisplayName = entryFields[0];
                print("L3 " + entryFields[0]);

                sectionEntries = atext[2].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
                entryFields = sectionEntries[0].Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);

                aResult.WasSuccessfull = Boolean.Parse(entryFields[0]);
                print("L3 " + entryFields[0]);
            }
            catch
            {
            }
            return aResult;
        }
    }


    public class JoinGameResult
    {
        public bool WasSuccessfull;


        static string seperator = "|||||";
        static string subSeperator = "/////";
        static string subsubSeperator = "%%%%%";
        /// <summary>
        /// The result is the first field of section 2. Section 1 is split first, so a reply without
        /// it throws, and any failure leaves WasSuccessfull false.
        /// </summary>
        static public JoinGameResult GetResultFromText(string text)
        {
            JoinGameResult aResult = new JoinGameResult();
            try
            {
                string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);



                string[] sectionEntries;
                string[] entryFields;

                sectionEntries = atext[1].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
                entryFields = sectionEntries[0].Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);

                sectionEntries = atext[2].Split(new string[] { subSeperator }, StringSplitOptions.RemoveEmptyEntries);
                entryFields = sectionEntries[0].Split(new string[] { subsubSeperator }, StringSplitOptions.RemoveEmptyEntries);

                aResult.WasSuccessfull = Boolean.Parse(entryFields[0]);
                print("L3 JOIN " + entryFields[0]);
            }
            catch
            {
            }
            return aResult;
        }
    }

    // Update is called once per frame
    void Update () 
    {
        // Responses are checked before the timed update so the reply kind set there is what
        // wwwDoTimedUpdate sees in the same frame.
        wwwCheckForRequestResponses();
        wwwDoTimedUpdate();
	}


    /// <summary>
    /// Stores the credentials in the shared static fields, where later requests reuse them, then
    /// replaces any pending data request; the reply arrives through OnLoggedIn.
    /// </summary>
    public void Login(string username, string password)
    {
        UserEmailAddress = username;
        UserPassword = password;
        // With baseUrl ending in a slash this yields StateRequest.aspx?act=2&pr1=n followed by the
        // escaped uid and upa parameters.
        wwwDataRequester = new WWW(AttachCredentialsToUrl(baseUrl + "StateRequest.aspx?act=" + (int)ActionRequestType.Login + "&pr1=n"));
        print("Log In Sent");
    }

    /// <summary>
    /// Uses the credentials from the last Login; the reply comes through OnGameListReceived.
    /// </summary>
    public void GetGamesList()
    {
        wwwDataRequester = new WWW(AttachCredentialsToUrl(baseUrl + "StateRequest.aspx?act=" + (int)ActionRequestType.GetListOfGames + "&pr1=n"));
        print("Log In Sent");
    }

    /// <summary>
    /// gameID goes in pr1; the reply comes through OnJoinedGame.
    /// </summary>
    public void JoinGame(int gameID)
    {
        wwwDataRequester = new WWW(AttachCredentialsToUrl(baseUrl + "StateRequest.aspx?act=" + (int)ActionRequestType.JoinGame + "&pr1=" + gameID));
        print("Join Game Sent");
    }

    /// <summary>
    /// Each call fetches one snapshot through OnPlayingGame; nothing in this component repeats the
    /// request.
    /// </summary>
    public void PlayingGameRequest(int gameID)
    {
        wwwDataRequester = new WWW(AttachCredentialsToUrl(baseUrl + "StateRequest.aspx?act=" + (int)ActionRequestType.GetPlayingGame + "&pr1=" + gameID));
        print("PLAY Game Sent");
    }

    public void GameOverRequest(int gameID)
    {
        wwwDataRequester = new WWW(AttachCredentialsToUrl(baseUrl + "StateRequest.aspx?act=" + (int)ActionRequestType.GetGameOver + "&pr1=" + gameID));
        print("PLAY Game Sent");
    }

    /// <summary>
    /// Sends the game in pr1 and the answer in pr2. The reply is routed by whatever kind name comes
    /// first and is cleared without an event if that name is not one of the five handled.
    /// </summary>
    public void SubmitGameAnswer(int gameID, int AnserID)
    {
        wwwDataRequester = new WWW(AttachCredentialsToUrl(baseUrl + "StateRequest.aspx?act=" + (int)ActionRequestType.SubmitGameAnswer + "&pr1=" + gameID + "&pr2=" + AnserID));
        print("PLAY Game Sent");
    }

    /// <summary>
    /// Static, so every instance of this component shares the credentials last set by Login.
    /// </summary>
    public static string UserEmailAddress = "1";
    public static string UserPassword = "1";
    
    /// <summary>
    /// Appends with '&amp;', so finalUrl must already contain a query string. Uri.EscapeDataString
    /// keeps characters such as @ or &amp; in an email or password from breaking the query. The log
    /// line shows the email unescaped and leaves out the password.
    /// </summary>
    private string AttachCredentialsToUrl(string finalUrl)
    {
        string immidiateResult = finalUrl + "&uid=" + Uri.EscapeDataString(UserEmailAddress) + "&upa=" + Uri.EscapeDataString(UserPassword);
        print(finalUrl + "&uid=" + UserEmailAddress);
        return immidiateResult;
    }





    /// <summary>
    /// Handles at most one reply per frame. A done reply without an error is routed by its first
    /// section. A transport error, an empty text (atext[0] then throws) or an unknown kind clears
    /// the request without raising any event.
    /// </summary>
    private void wwwCheckForRequestResponses()
    {
        if (wwwDataRequester != null)
        {
            if (wwwDataRequester.isDone)
            {
                print("Response: " + wwwDataRequester.text);
                try
                {
                    if (wwwDataRequester.error == null)
                    {
                        string text = wwwDataRequester.text;
                        string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);
                        string phase = atext[0];
                        // Reset first so a reply whose kind matches none of the names below falls
                        // to the default case.
                        currentWWPhase = StateUpdateRequestType.None;

                        if (phase == StateUpdateRequestType.Login.ToString())
                        {
                            currentWWPhase = StateUpdateRequestType.Login;
                        }
                        if (phase == StateUpdateRequestType.GetListOfGames.ToString())
                        {
                            currentWWPhase = StateUpdateRequestType.GetListOfGames;
                        }
                        if (phase == StateUpdateRequestType.JoinGame.ToString())
                        {
                            currentWWPhase = StateUpdateRequestType.JoinGame;
                        }
                        if (phase == StateUpdateRequestType.GetPlayingGame.ToString())
                        {
                            currentWWPhase = StateUpdateRequestType.GetPlayingGame;
                        }
                        if (phase == StateUpdateRequestType.GetGameOver.ToString())
                        {
                            currentWWPhase = StateUpdateRequestType.GetGameOver;
                        }

                      



                        // Each case hands the full reply text to its parser, which expects the
                        // kind name in section 0 and the data from section 1 on.
                        switch (currentWWPhase)
                        {
                            default:
                                wwwDataRequester = null;
                                break;
                            case StateUpdateRequestType.Login:

                                LoginResult aLoginResult = LoginResult.GetResultFromText(wwwDataRequester.text);

                                if(OnLoggedIn != null)
                                {
                                    OnLoggedIn(null, aLoginResult);
                                }
                                    wwwDataRequester = null;
                                break;


                            case StateUpdateRequestType.GetListOfGames:

                                GameList aGameList = GameList.GetGameListFromText(wwwDataRequester.text);

                                if (OnGameListReceived != null)
                                {
                                    OnGameListReceived(null, aGameList);
                                }
                                print(wwwDataRequester.text);
                                   wwwDataRequester = null;
                                break;

                            case StateUpdateRequestType.JoinGame:
                                print("JOIN GAME REC");
                                JoinGameResult aJoinGameResult = JoinGameResult.GetResultFromText(wwwDataRequester.text);
                                // Cleared before the event is raised, so a request a handler
                                // starts from inside OnJoinedGame is not cleared afterwards.
                                wwwDataRequester = null;

                                if (OnJoinedGame != null)
                                {
                                    OnJoinedGame(null, aJoinGameResult);
                                }
                                break;
                            case StateUpdateRequestType.GetPlayingGame:
                                print("PLAYING GAME REC");
                                // A parse failure is swallowed here and no event is raised.
                                try
                                {
                                    PlayingGame aPlayingGame = PlayingGame.GetGameFromText(wwwDataRequester.text);

                                    if (OnPlayingGame != null)
                                    {
                                        OnPlayingGame(null, aPlayingGame);
                                    }
                                }
                                catch
                                {
                                }
                                wwwDataRequester = null;
                                break;

                            case StateUpdateRequestType.GetGameOver:
                                print("PLAYING GAME OVER REC");
                                try
                                {
                                    GameOver aGameOver = GameOver.GetGameFromText(wwwDataRequester.text);
                                    if (OnGameOver != null)
                                    {
                                        OnGameOver(null, aGameOver);
                                    }
                                }
                                catch
                                {
                                }
                                wwwDataRequester = null;
                                break;
                        }






                    }
                    else
                    {
                        wwwDataRequester = null;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("Sync Error: " + e);
                    wwwDataRequester = null;
                }
            }
        }
    }


    /// <summary>
    /// Reads the Start request's reply once, since the reference is set to null at the end and is
    /// reassigned nowhere else. A reply whose first section is "None" resets currentWWPhase; any
    /// other content leaves it as it was.
    /// </summary>
    private void wwwDoTimedUpdate()
    {
        if (wwwUpdaterTimer != null)
        {
            if (wwwUpdaterTimer.isDone)
            {
                string text = wwwUpdaterTimer.text;
                
                string[] atext = text.Split(new string[] { seperator }, StringSplitOptions.RemoveEmptyEntries);
                // Guarded because an empty reply splits into no sections.
                string phase = atext.Length > 0 ? atext[0] : string.Empty;

                if (phase == StateUpdateRequestType.None.ToString())
                {
                    currentWWPhase = StateUpdateRequestType.None;
                }

                


                StateUpdateRequestType thisPhaseType = currentWWPhase;

                switch (currentWWPhase)
                {
                    case StateUpdateRequestType.None:
                        thisPhaseType = StateUpdateRequestType.None;
                        break;
                    case StateUpdateRequestType.GetAuctionGameFull:



                        break;

                }



                wwwUpdaterTimer = null;



                currentWWPhase = thisPhaseType;
            }
        }
    }





}

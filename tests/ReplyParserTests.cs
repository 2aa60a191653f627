/*
 * Feeds hand-built replies in the server's format to BrivoZaLogic's parsers. Sections are split by
 * "|||||", fields by "%%%%%" and list entries by "/////". The tests check what each parser keeps
 * from a good reply and what it gives back for a short or malformed one.
 */
using Xunit;

/// <summary>BrivoZaLogic's reply parsers, which every job rests on: what each reads, and its error paths.</summary>
public class ReplyParserTests
{
    /// <summary>
    /// {0} is the has-started flag. The fields run: game ID, started, ended, end time, maximum
    /// players, start time, and seconds until start (12.5). A players section follows.
    /// </summary>
    const string Game = "GetPlayingGame|||||Ann|||||7%%%%%{0}%%%%%False%%%%%2026-12-13T19:00:00%%%%%10%%%%%2026-12-13T18:59:00%%%%%12.5"
        + "|||||1%%%%%3%%%%%Ann%%%%%2/////2%%%%%0%%%%%Bob%%%%%-";
    /// <summary>
    /// An optional fourth section: question number, text, four answers, the correct index, then the
    /// seconds left.
    /// </summary>
    const string Question = "|||||4%%%%%Which?%%%%%a%%%%%b%%%%%c%%%%%d%%%%%2%%%%%7.6";

    [Fact]
    public void LoginAndJoinReadTheirFlagAndComeBackUnsuccessfulWhenMalformed()
    {
        BrivoZaLogic.LoginResult login = BrivoZaLogic.LoginResult.GetResultFromText("Login|||||Ann|||||True");
        Assert.True(login.WasSuccessfull);
        Assert.Equal("Ann", login.DisplayName);
        // A reply with no flag section gives an unsuccessful result.
        Assert.False(BrivoZaLogic.LoginResult.GetResultFromText("Login|||||Ann").WasSuccessfull);
        Assert.True(BrivoZaLogic.JoinGameResult.GetResultFromText("JoinGame|||||Ann|||||True").WasSuccessfull);
        // Only "True" counts as success, so "yes" fails.
        Assert.False(BrivoZaLogic.JoinGameResult.GetResultFromText("JoinGame|||||Ann|||||yes").WasSuccessfull);
    }

    [Fact]
    public void GameListReadsEachGameAndComesBackEmptyWhenMalformed()
    {
        BrivoZaLogic.GameList list = BrivoZaLogic.GameList.GetGameListFromText(
            "GetListOfGames|||||Ann|||||5%%%%%2026-12-13T19:00:00%%%%%25.00/////6%%%%%2026-12-13T19:00:00%%%%%25.00");
        Assert.Equal(new[] { 5, 6 }, list.AllGames.ConvertAll(game => game.ID));
        Assert.Equal("25.00", list.AllGames[0].CurrentCredits);
        // A reply with no games section gives an empty list.
        Assert.Empty(BrivoZaLogic.GameList.GetGameListFromText("GetListOfGames|||||Ann").AllGames);
    }

    [Fact]
    public void PlayingGameTakesTheQuestionOnlyOnceStartedAndWhereItsSectionIsThere()
    {
        BrivoZaLogic.PlayingGame started = BrivoZaLogic.PlayingGame.GetGameFromText(string.Format(Game, "True") + Question);
        Assert.Equal(7, started.ID);
        Assert.Equal(12.5, started.SecondsUntilStart);
        Assert.Equal(new[] { "Ann", "Bob" }, started.AllPlayers.ConvertAll(player => player.DisplayName));
        BrivoZaLogic.GameQuestion question = Assert.Single(started.AllGameQuestions);
        Assert.Equal(new object[] { 4, "Which?", "d", 2, 7.6 },
            new object[] { question.ID, question.QuestionText, question.Answer4, question.CorrectIndex, question.TotalSecondsRemaining });
        // The flag is "False" here, so the question section is ignored even though it is there.
        Assert.Empty(BrivoZaLogic.PlayingGame.GetGameFromText(string.Format(Game, "False") + Question).AllGameQuestions);
        BrivoZaLogic.PlayingGame noQuestion = BrivoZaLogic.PlayingGame.GetGameFromText(string.Format(Game, "True"));
        Assert.Empty(noQuestion.AllGameQuestions);
        Assert.Equal(2, noQuestion.AllPlayers.Count);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one game entry from the games list and joins it on click.
/// </summary>
public class ButtonGame : MonoBehaviour
{
       public BrivoZaLogic.Game vGame;
       public Text TextLabel;
       public BrivoZaLogic ProGamer;

       // Use this for initialization
       void Start()
       {
       }

       /// <summary>
       /// On success the game ID is kept in a static so the next scene can poll it; on failure the
       /// list is refreshed.
       /// </summary>
       void ProGamer_OnJoinedGame (object sender, BrivoZaLogic.JoinGameResult joinResult)
       {
              ProGamer.OnJoinedGame -= ProGamer_OnJoinedGame;
              if (joinResult.WasSuccessfull) {
                     if (vGame != null) {
                            GameUpdaterLogic.ViewdGameID = vGame.ID;
                            Application.LoadLevel("PlayMatchScene");
                     }
              } else {
                     ProGamer.GetGamesList();
              }
       }

       // Update is called once per frame
       void Update()
       {

       }

       public void SetGame (BrivoZaLogic.Game aGame) {
              vGame = aGame;
       }

       public void ButtonClick () {
              if (vGame != null) {
                     // The handler is added once, however often the button is clicked, and the
                     // result removes it.
                     ProGamer.OnJoinedGame -= ProGamer_OnJoinedGame;
                     ProGamer.OnJoinedGame += ProGamer_OnJoinedGame;
                     ProGamer.JoinGame(vGame.ID);
              }
       }

}

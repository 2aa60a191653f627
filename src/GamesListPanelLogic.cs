/*
 * Requests the games list on the first Update and, when ProGamer raises OnGameListReceived, binds
 * the first game to the practice button and the second to the real button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamesListPanelLogic : MonoBehaviour
{
       public  BrivoZaLogic ProGamer;
       public BrivoZaLogic.LoginResult TheLoginResult;
       public ButtonGame ButtonGameReal;
       public ButtonGame ButtonGamePractice;
       public Text TextCash;
       bool HasInitit;

    // Use this for initialization
    void Start()
    {
           ProGamer.OnGameListReceived +=   new BrivoZaLogic.GameListReceived(ProGamer_OnGameListReceived);
    }

    void ProGamer_OnGameListReceived (object sender, BrivoZaLogic.GameList gameList) {
           print("GAMES LIST EVENT");
           print("GAMES LIST EVENT2222"+gameList.ToString());
              // The list must hold at least two games, and the credit text is taken from the first
              // entry.
              ButtonGamePractice.SetGame(gameList.AllGames[0]);
              ButtonGameReal.SetGame(gameList.AllGames[1]); 
              TextCash.text = gameList.AllGames[0].CurrentCredits; 
    }
    // Update is called once per frame
    void Update()
    {
           if (!HasInitit) {
                  HasInitit=true;
                  ProGamer.GetGamesList();
           }
    }

    

    
}

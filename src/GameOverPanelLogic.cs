/*
 * Shows the final standings of the game whose ID GameUpdaterLogic stored in the static GameID
 * before loading this scene: the first Update sends one GameOverRequest, and the OnGameOver event,
 * subscribed in Start, fills the winner text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelLogic : MonoBehaviour
{
       public static int GameID;
       public Text TextWinner;
       public BrivoZaLogic ProGamer;

    // Use this for initialization
    void Start()
    {
           ProGamer.OnGameOver +=   new BrivoZaLogic.GameOverHandler(ProGamer_OnGameOver);
    }

       void ProGamer_OnGameOver (object sender, BrivoZaLogic.GameOver aGameOver)
       {
              SetGameOver(aGameOver);
       }

       public void SetGameOver ( BrivoZaLogic.GameOver aGameOver) {
              string s = string.Empty;
              for (int i=0;i<aGameOver.AllPlayers.Count;i++) {
                     // Each player gets a numbered line with the score rounded to a whole number,
                     // so a score of 12.6 appears as "1) Name: 13".
                     s = s + (i+1)+") "+aGameOver.AllPlayers[i].DisplayName+": "+aGameOver.AllPlayers[i].Score.ToString("f0")+"\n";
              }
              TextWinner.text     = s;
       }

       bool HasCalled;

    // Update is called once per frame
    void Update()
    {
           if (!HasCalled) {
                  HasCalled = true;
                  ProGamer.GameOverRequest(GameID);
           }
    }

       public void ButtonDoneClick () {
              Application.LoadLevel("GamesListScene");
       }
}

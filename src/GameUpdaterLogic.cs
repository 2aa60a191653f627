/*
 * Drives the live match screen by polling: Update counts frames and periodically calls
 * RequestUpdate, which asks ProGamer for the state of the game in the static ViewdGameID. The
 * OnPlayingGame event, subscribed in Start, redraws the leader list, the question text and the
 * four ButtonAnswer buttons from that state. When the state reports that the game has ended, it
 * hands the ID to GameOverPanelLogic and loads the game-over scene. ButtonAnswer also calls
 * PlayAClip for answer feedback.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUpdaterLogic : MonoBehaviour
{
       public static int ViewdGameID;
       public  BrivoZaLogic ProGamer;
       public Text TextQuestion;
       public ButtonAnswer ButtonAnswer1;
       public ButtonAnswer ButtonAnswer2;
       public ButtonAnswer ButtonAnswer3;
       public ButtonAnswer ButtonAnswer4;
       public Text TextLeaderList;
       /// <summary>
       /// Counted in frames, not seconds; starting at 1 makes the very first Update send a request.
       /// </summary>
       private float timeUntilNextUpdate = 1;
       public AudioSource TheAudioSource;
       public AudioClip NewQuestionClip;
       public AudioClip TimeNearlyUpClip;
       public AudioClip CorrectAnswerClip;
       public AudioClip IncorrectAnswerClip;
       /// <summary>
       /// Starts at 0, so the new-question clip plays the first time a question with a nonzero ID
       /// arrives.
       /// </summary>
       private int lastQuestionID;

       // Use this for initialization
       void Start()
       {
              ProGamer.OnPlayingGame += ProGamer_OnPlayingGame;
    }

       public void PlayAClip (AudioClip aClip) {
              TheAudioSource.clip = aClip;
              TheAudioSource.Play();
       }

       void ProGamer_OnPlayingGame (object sender, BrivoZaLogic.PlayingGame aPlayingGame)
       {
              TextLeaderList.text = string.Empty;
              for (int i=0;i<aPlayingGame.AllPlayers.Count;i++) {
                     TextLeaderList.text = TextLeaderList.text+aPlayingGame.AllPlayers[i].DisplayName + " " + aPlayingGame.AllPlayers[i].Score+"\n";
              }

              if (aPlayingGame.HasEnded) {
                     //GAME OVER
                     GameOverPanelLogic.GameID = aPlayingGame.ID;
                     Application.LoadLevel("GameOverScene");
              } else {
                     print("GAME DETAIL: "+aPlayingGame.ID);
                     print("GAME QUESTION: "+aPlayingGame.AllGameQuestions.Count);
                     // Only the first question in the list is shown; every button gets the same
                     // question and game ID with its own answer number.
                     if (aPlayingGame.AllGameQuestions.Count>0) {
                            TextQuestion.text = aPlayingGame.AllGameQuestions[0].QuestionText+" ("+aPlayingGame.AllGameQuestions[0].TotalSecondsRemaining.ToString("f0")+")";
                            ButtonAnswer1.gameObject.SetActive(true);
                            ButtonAnswer2.gameObject.SetActive(true);
                            ButtonAnswer3.gameObject.SetActive(true);
                            ButtonAnswer4.gameObject.SetActive(true);

                            ButtonAnswer1.SetQuestion(aPlayingGame.AllGameQuestions[0],1,aPlayingGame.ID);
                            ButtonAnswer2.SetQuestion(aPlayingGame.AllGameQuestions[0],2,aPlayingGame.ID);
                            ButtonAnswer3.SetQuestion(aPlayingGame.AllGameQuestions[0],3,aPlayingGame.ID);
                            ButtonAnswer4.SetQuestion(aPlayingGame.AllGameQuestions[0],4,aPlayingGame.ID);

                            // Updates arrive repeatedly for the same question, so the clip plays
                            // only when the question ID changes.
                            if (lastQuestionID != aPlayingGame.AllGameQuestions[0].ID) {
                                   this.PlayAClip(NewQuestionClip);
                            }
                            lastQuestionID = aPlayingGame.AllGameQuestions[0].ID;

                     } else {
                            if (!aPlayingGame.HasStarted) {
                                   TextQuestion.text = "[GAME STARTS IN..."+aPlayingGame.SecondsUntilStart.ToString("f0")+" SECONDS]";
                            } else {
                                   TextQuestion.text = "[PLEASE WAIT AND BE READY]";
                            }
                            ButtonAnswer1.gameObject.SetActive(false);
                            ButtonAnswer2.gameObject.SetActive(false);
                            ButtonAnswer3.gameObject.SetActive(false);
                            ButtonAnswer4.gameObject.SetActive(false);
                     }
              }
              print("PLAYING GAME!!");
       }

    // Update is called once per frame
    void Update()
    {
           // After the first request the counter is reset to 100, so a request goes out every 100
           // frames; at 60 frames per second that is about every 1.7 seconds.
           if (timeUntilNextUpdate>0) {
                  timeUntilNextUpdate--;
                  if (timeUntilNextUpdate<=0) {
                         timeUntilNextUpdate = 100f;
                         RequestUpdate();
                  }
           }
    }

       private void RequestUpdate () {
              ProGamer.PlayingGameRequest(ViewdGameID);
       }
}

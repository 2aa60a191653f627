/*
 * One of four answer buttons for the current question: GameUpdaterLogic calls SetQuestion on each
 * game update to store the question, the game ID and which answer (1 to 4) this button shows, and
 * ButtonClick later plays the right or wrong clip and submits that answer number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnswer : MonoBehaviour
{
       public int GameID;
       public BrivoZaLogic.GameQuestion vQuestion;
       public int QuestionAnswerIndex;
       public Text TextLabel;
       public BrivoZaLogic ProGamer;
       public GameUpdaterLogic TheUpdater;

       // Use this for initialization
       void Start()
       {
       }

       // Update is called once per frame
       void Update()
       {

       }

       public void ButtonClick() {


              // Both sides use the same 1-to-4 numbering that SetQuestion receives, so button 3
              // counts as correct only when CorrectIndex is 3.
              if (QuestionAnswerIndex == vQuestion.CorrectIndex) {
                     //CORRECT
                     if (TheUpdater != null) {
                            TheUpdater.PlayAClip(TheUpdater.CorrectAnswerClip);
                     }
              } else {
                     //INCORRECT
                     if (TheUpdater != null) {
                            TheUpdater.PlayAClip(TheUpdater.IncorrectAnswerClip);
                     }
              }

              // The answer is submitted whether or not it was correct; the clip is only local
              // feedback.
              ProGamer.SubmitGameAnswer(GameID,QuestionAnswerIndex);

              print("CLICK " + QuestionAnswerIndex);

       }

       public void SetQuestion(BrivoZaLogic.GameQuestion aQuestion,int AnswerIndexToDisplay,int gameID) {
              GameID   = gameID;
              vQuestion = aQuestion;
              QuestionAnswerIndex = AnswerIndexToDisplay;

              // Any value outside 1 to 4 leaves the label showing its previous text.
              switch (AnswerIndexToDisplay) {
              case 1:
                     TextLabel.text = vQuestion.Answer1+"";
                     break;
              case 2:
                     TextLabel.text = vQuestion.Answer2+"";
                     break;
              case 3:
                     TextLabel.text = vQuestion.Answer3+"";
                     break;
              case 4:
                     TextLabel.text = vQuestion.Answer4+"";
                     break;
              }

       }
}

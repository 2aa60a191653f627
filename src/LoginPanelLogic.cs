/*
 * Sends the typed email and password to ProGamer.Login and waits for OnLoggedIn, subscribed in
 * Start; a successful result loads the games list scene, while a failure is only logged and the
 * panel stays open for another try.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginPanelLogic : MonoBehaviour
{
       public InputField InputEmailAddress;
       public InputField InputPassword;
       public BrivoZaLogic ProGamer;

    // Use this for initialization
    void Start()
    {
           ProGamer.OnLoggedIn +=   new BrivoZaLogic.LoggedInHandler(ProGamer_OnLoggedIn);
    }

    void ProGamer_OnLoggedIn (object sender, BrivoZaLogic.LoginResult eventArgs)
    {
           print("Logged In Event");
              if (eventArgs.WasSuccessfull) {
                     print("Logged In SUCESS");
                     Application.LoadLevel("GamesListScene");
              } else {
                     print("Logged In FAILED");
              }
    }
    // Update is called once per frame
    void Update()
    {

    }

       public void ButtonLoginClick () {
              print("Start Login");
              ProGamer.Login(InputEmailAddress.text,InputPassword.text);
       }

       public void ButtonRegisterClick () {
              // Registration is done on an external web page, not in this scene.
              Application.OpenURL("http://www.quiz-signup.example");
       }

}

/*
 * Button that opens a fixed store page, but only after InternetConnection.CheckConnection reports
 * success.
 */
using CytaVan;
using UnityEngine;

namespace Assets.Scripts.Com.Services.Voting
{
    public class VotingButton : AbstractButton
    {
        protected override void ButtonAction()
        {
            ParentControlComplite();
        }

        void ParentControlComplite()
        {
            // Passes SuccessesInternet as the success callback; the URL opens only from that
            // callback.
            StartCoroutine(InternetConnection.CheckConnection(SuccessesInternet, null, InternetConnection.ConnectionLostMessage.transition));
        }

        void SuccessesInternet()
        {
            Application.OpenURL("http://rate.example/android/sample_game");
        }
    }
}

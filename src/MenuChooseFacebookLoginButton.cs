/*
 * Toggles the Facebook session from a button: after a connection check succeeds, it logs in
 * through the social controller when logged out, or logs out otherwise.
 */
using UnityEngine;

public class MenuChooseFacebookLoginButton : AbstractButton
{
    private bool _isClicked;

    protected override void ButtonAction() 
    {
        // Ignores presses while a connection check is pending.
        if (!_isClicked)
        {
            // Both the success and the failure callbacks reset _isClicked.
            _isClicked = true;
            InternetConnection.CheckConnection(InternetSuccessed, () => _isClicked = false, InternetConnection.ConnectionLostMessage.transition);
        }
    }
	
	private void InternetSuccessed(){
		_isClicked = false;
		if (!CytaVan.Core.Facebook.FacebookController.Instance.IsLoggedIn())
		{
			SocialController.Instance.LoginToFaceBook();
		}
		else
		{
			CytaVan.Core.Facebook.FacebookController.Instance.Logout();
		}
	}
}

/*
 * At start, loads the friend list only when the PlayFab login is done, a local social user exists
 * and the social controller reports friends as loaded.
 */
using UnityEngine;

public class MenuChooseSocialDataLoader : MonoBehaviour
{
    void Start()
    {
        if (!Services.Playfab.PlayfabController.Instance.IsLogined)
        {
            return;
        }
        
        if (SocialController.Instance.Storage.LocalUser != null && SocialController.Instance.IsFriendsLoaded())
        {
            SocialController.Instance.LoadFriendList();
        }
    }
}

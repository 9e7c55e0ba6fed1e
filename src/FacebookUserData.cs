/*
 * Holds a Facebook user's name and id, and pairs one user with a friend list. The constructor
 * replaces the default empty list with whatever list is passed in.
 */
using System.Collections.Generic;

public class FacebookUser
{
    public string name;
    public string id;  //key

    public FacebookUser(string userName, string userId)
    {
        UnityEngine.Debug.Log("create user with name: " + userName);
        name = userName;
        id = userId;
    }
}

public class FacebookUserData
{
    public FacebookUser UserData;
    public List<FacebookUser> Frieds = new List<FacebookUser>();

    public FacebookUserData(FacebookUser userData, List<FacebookUser> frieds)
    {
        UserData = userData;
        Frieds = frieds;
    }
}

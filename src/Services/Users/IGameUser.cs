using UnityEngine;

namespace Services.Users
{
    /// <summary>
    /// A player known to the game: the local user or a friend, with an id per service.
    /// </summary>
    public interface IGameUser
    {
        string Name { get; }

        event DataUpdateDelegate OnDataUpdate;

        Sprite GetAvatarSprite();

        void SetAvatar(Texture2D tex);

        string GetUserID(UserServiceType service);

        void SetUserID(UserServiceType service, string id);
    }
}

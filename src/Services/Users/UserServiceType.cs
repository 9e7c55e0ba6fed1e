/*
 * The services under which IGameUser's GetUserID and SetUserID keep ids.
 */
namespace Services.Users
{
    public enum UserServiceType
    {
        Facebook,
        Playfab
    }
}

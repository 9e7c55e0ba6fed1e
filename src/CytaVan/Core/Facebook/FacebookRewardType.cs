/*
 * Lists four Facebook actions as enum values: Login, Like, Share, Invite.
 */
namespace CytaVan.Core.Facebook
{
    public enum FacebookRewardType
    {
        Login,
        Like,
        Share,
        Invite
    }
}

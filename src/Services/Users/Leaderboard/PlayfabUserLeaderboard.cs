/*
 * Builds a leaderboard from PlayFab entries. Each PlayFabId is resolved to a user through
 * UserStorage.GetUser, and the entry's Position is stored as Rank and its StatValue as Value.
 * Entries are kept in the order PlayFab returns them.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using Services.Users;

namespace Services.Users.Leaderboard
{
    public class PlayfabUserLeaderboard : AbstractUserLeaderboard
    {
        public PlayfabUserLeaderboard(string leaderboardName, List<PlayerLeaderboardEntry> playfabLeaderboard, UserStorage storage)
        {
            LeadearboardName = leaderboardName;
            _values = new List<UserLeaderboardValue>();
            foreach (var value in playfabLeaderboard)
            {
                var user = storage.GetUser(UserServiceType.Playfab, value.PlayFabId);
                // A missing user is only logged; the entry is still added with a null User, so
                // positions stay complete.
                if (user == null)
                {
                    UnityEngine.Debug.Log("PLAYFAB_USER_LEADERBOARD::CREATE VALUE WITH NULL USER!");
                }
                else
                {
                    UnityEngine.Debug.Log("ADDED USER TO LEADERBOARD:" + user);
                }
                // Null-user entries are never matched by GetValue(service, id), and are found by
                // GetValue(IGameUser) only when null is passed.
                UserLeaderboardValue newValue = new UserLeaderboardValue(user, value.Position, value.StatValue);
                _values.Add(newValue);
            }
        }
    }
}

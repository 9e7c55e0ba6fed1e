/*
 * One leaderboard row holding a user, which can be null, a rank and a score; the private setters
 * mean only the constructor assigns them.
 */
using System;
using PlayFab.ClientModels;
using Services.Users;

namespace Services.Users.Leaderboard
{
    public class UserLeaderboardValue 
    {
        public IGameUser User { get; private set; }
        public Int32 Rank { get; private set; }
        public Int32 Value { get; private set; }

        public UserLeaderboardValue(IGameUser user, Int32 rank, Int32 value)
        {
            User = user;
            Rank = rank;
            Value = value;
        }

    }
}

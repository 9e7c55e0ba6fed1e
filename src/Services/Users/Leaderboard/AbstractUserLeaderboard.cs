/*
 * Holds a leaderboard snapshot as a list of UserLeaderboardValue, with lookups by user, by index
 * and by service id, and a descending sort by score. LeaderboardStorage keeps leaderboards keyed
 * by name. Adding one whose name already exists copies its values into the stored object instead
 * of adding a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Services.Users.Leaderboard;

namespace Services.Users.Leaderboard
{
    // Содержит информацию о лидерборде в конкретный момент времени.
    public abstract class AbstractUserLeaderboard
    {
        /// <summary>
        /// Set by subclasses or UpdateValues; while it is null, every lookup except
        /// GetIndex(UserLeaderboardValue) throws.
        /// </summary>
        protected List<UserLeaderboardValue> _values;

        // Можно поменять в любое время на любых пользователей.
        public List<UserLeaderboardValue> Values{ get { return _values; } }

        public string LeadearboardName { get; protected set; }

        public UserLeaderboardValue GetValue(IGameUser user)
        {
            // The == on an interface compares references; no match returns null.
            return _values.Find(a => a.User == user);
        }

        public UserLeaderboardValue GetValue(Int32 index)
        {
            // Indexes at or beyond Count return null, but a negative index throws
            // ArgumentOutOfRangeException.
            if (index >= _values.Count)
            {
                return null;
            }
            return _values[index];
        }

        public Int32 GetIndex(IGameUser user)
        {
            UserLeaderboardValue val = GetValue(user);
            // An unknown user gives a null value, which leads to -1.
            return GetIndex(val);
        }

        public Int32 GetIndex(UserLeaderboardValue leaderboardValue)
        {
            // Returns -1 for a missing value or an unset list; otherwise gives the value's
            // position in the current order.
            if (_values != null && _values.Contains(leaderboardValue))
            {
                return _values.IndexOf(leaderboardValue);
            }
            return -1;
        }

        public UserLeaderboardValue GetValue(UserServiceType service, String id)
        {
            // An entry with a null User (a player not in storage) never matches.
            return _values.Find(a => a.User != null && a.User.GetUserID(service) == id);
        }

        public void UpdateValues(List<UserLeaderboardValue> newValues)
        {
            // Copies the list, so later edits to the caller's list do not affect this leaderboard;
            // null input throws ArgumentNullException.
            _values = new List<UserLeaderboardValue>(newValues);
        }

        public void Sort()
        {
            // Negating CompareTo sorts from highest to lowest; for example, values 100, 300 and
            // 200 become 300, 200 and 100. Rank is not recalculated, and List.Sort may reorder
            // entries with equal values.
            _values.Sort((val0, val1) => -1* val0.Value.CompareTo(val1.Value));
        }
    }

    public class LeaderboardStorage
    {
        private readonly List<AbstractUserLeaderboard> _leaderboards = new List<AbstractUserLeaderboard>();

        public List<AbstractUserLeaderboard> Leaderboards { get { return _leaderboards; } }

        public void AddLeaderboard(AbstractUserLeaderboard leaderboard)
        {
            if (leaderboard == null)
            {
                UnityEngine.Debug.Log("Can't add null leaderboard!");
                return;
            }
            // Matches by name; the stored object is kept and the passed one is only used as a
            // source of values, so references to the stored object stay valid.
            AbstractUserLeaderboard oldLeaderboard = _leaderboards.Find(a => a.LeadearboardName == leaderboard.LeadearboardName);
            if (oldLeaderboard == null)
            {
                _leaderboards.Add(leaderboard);
                return;
            }
            oldLeaderboard.UpdateValues(leaderboard.Values);
        }

        public AbstractUserLeaderboard GetLeaderboard(String name)
        {
            return Leaderboards.Find(a => a.LeadearboardName == name);
        }

        public void Clear()
        {
            _leaderboards.Clear();
        }

    }
}

using System;
using System.Collections.Generic;

namespace Services.Users
{
    /*Содержит всех загруженых пользователей.*/
    /// <summary>
    /// Клиентский класс. Для сервера нужно переопределить для добавления значений
    /// </summary>
    public class UserStorage 
    {
        
        private readonly List<IGameUser> _users = new List<IGameUser>();

        public List<IGameUser> Users { get { return _users; } }

        public IGameUser LocalUser { get; private set; }
        public void SetLocalUser(IGameUser localUser)
        {
            LocalUser = localUser;
        }

        /// <summary>
        /// Добавляет в хранилище пользователя. 
        /// </summary>
        public void AddUser(IGameUser newUser)
        {
            // No duplicate check. Adding the same user twice stores it twice, and GetUser returns
            // the first match.
            _users.Add(newUser);
        }

        /// <summary>
        /// Возвращает пользователя из хранилища с помощью его идентификатора и сервиса
        /// </summary>
        public IGameUser GetUser(UserServiceType service, String id)
        {
            // The local user is checked first, so it is found even if it was never added to Users.
            if (LocalUser != null)
            {
                if (LocalUser.GetUserID(service) == id)
                {
                    return LocalUser;
                }
            }
            return _users.Find(a => a.GetUserID(service) == id);
        }

        public void Clear()
        {
            // Clears only the list; LocalUser stays set.
            _users.Clear();
        }

    }
}

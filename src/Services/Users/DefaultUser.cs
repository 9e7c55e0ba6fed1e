/*
 * Holds an in-memory user with a name, a cached avatar texture and one id per service. Every
 * setter raises OnDataUpdate, so listeners can refresh after any change. The constructor sets the
 * name through the property, which raises the event before anyone can subscribe.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Com.Services;

namespace Services.Users
{
public class DefaultUser: IGameUser
{
    private Texture2D _cachedAvatar;
    private string _name = string.Empty;
    private Dictionary<UserServiceType, string> _serviceID = new Dictionary<UserServiceType, string>();
    public event DataUpdateDelegate OnDataUpdate;

    public DefaultUser(string name)
    {
      this.Name = name;
    }

    public Texture2D GetAvatar()
    {
      return _cachedAvatar;
    }

	/// <summary>
	/// Returns null when no avatar has been set. Otherwise it converts the cached texture on each
	/// call.
	/// </summary>
	public Sprite GetAvatarSprite()
	{
		var texture = GetAvatar ();
		if (texture == null) 
		{
			return null;
		}
        
        return ImageSerializator.LoadSpriteFromTexture(texture, 100f);
	}

    public void SetAvatar(Texture2D tex)
    {
      _cachedAvatar = tex;
      RaiseOnDataUpdateEvent();
    }

    /// <summary>
    /// A service with no stored id gives an empty string, not null.
    /// </summary>
    public string GetUserID(UserServiceType service)
    {
      string ret = string.Empty;
      if (_serviceID.ContainsKey(service))
        ret = _serviceID[service];

      return ret;
    }

    /// <summary>
    /// Overwrites any existing id. The event fires even when the value has not changed.
    /// </summary>
    public void SetUserID(UserServiceType service, string id)
    {
      if (_serviceID.ContainsKey(service))
        _serviceID[service] = id;
      else
        _serviceID.Add(service, id);
      
      RaiseOnDataUpdateEvent();
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaiseOnDataUpdateEvent();
      }
    }

    /// <summary>
    /// For example, name Player with Facebook id 12 gives "[DefaultUser: Name=Player][service
    /// key:Facebook id:12]".
    /// </summary>
    public override string ToString()
    {
      var toString = string.Format("[DefaultUser: Name={0}]", this.Name);
      foreach (KeyValuePair<UserServiceType, string> entry in _serviceID)
      {
        toString += string.Format("[service key:{0} id:{1}]", entry.Key.ToString(), entry.Value);
      }
      return toString;
    }


    private void RaiseOnDataUpdateEvent()
    {
      if (OnDataUpdate != null)
        OnDataUpdate();
    }
  }
}

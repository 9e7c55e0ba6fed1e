/*
 * On Android only, binds to a native SDK through JNI, configures it with the service id and key,
 * starts a push session and a rich-media session, and later shows rich media. Start runs InitAll,
 * which fills the class handles and the current activity before calling Configure, because
 * Configure reads them. The rich-media instance is fetched before StartSession, which calls it
 * without a null check. On other platforms every public method returns early, and GetVersion
 * returns an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Com.Services.CytaVan
{
  public class PubPushService : SingletonMonoBehaviour<PubPushService>
  {
    private AndroidJavaObject mCurrentActivity;
    private AndroidJavaClass mRichmediaClass;
    private AndroidJavaObject mRichmedia;

    private AndroidJavaClass mPushServiceClass;
    private AndroidJavaObject mPushServiceActivity;

    private AndroidJavaClass mSDKClass;

    /// <summary>
    /// False whenever the rich-media instance was never created, as on non-Android platforms, so
    /// the null check keeps the JNI call from running there.
    /// </summary>
    private bool _isShow
    {
      get
      {
        return mRichmedia != null && mRichmedia.Call<bool>("isShowing");
      }
    }

    private void Start()
    {
      InitAll();
    }

    private void InitAll()
    {
      if (Application.platform != RuntimePlatform.Android)
        return;

      AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      mSDKClass = new AndroidJavaClass("com.cytavan.sdk.general.CytaVanSdk");
      mRichmediaClass = new AndroidJavaClass("com.cytavan.sdk.richmedia.AMRichMedia");
      mPushServiceClass = new AndroidJavaClass("com.cytavan.sdk.push.PushService");

      mCurrentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");

      // Must stay after the class handles and mCurrentActivity are assigned, since Configure
      // passes the activity as the SDK context.
      Configure(ServicesIds.CytaVanSDK_ServiceId.ToString(), ServicesIds.CytaVanSDK_APIKey);

      mSDKClass.CallStatic("enableSDKLogging");
      // init richmedia
      mRichmedia = mRichmediaClass.CallStatic<AndroidJavaObject>("getInstance");
      // Must follow getInstance, because StartSession calls mRichmedia directly.
      StartSession();
    }

    public string GetVersion()
    {
      string version = string.Empty;

      if (Application.platform == RuntimePlatform.Android)
        version = mSDKClass.CallStatic<string>("getSdkVersion");

      return version;
    }

    public void Configure(string appId, string apiKey)
    {
      if (Application.platform != RuntimePlatform.Android)
        return;

      mSDKClass.CallStatic("setContext", mCurrentActivity);
      mSDKClass.CallStatic("configure", appId, apiKey);

      // push service init
      mPushServiceActivity = mPushServiceClass.CallStatic<AndroidJavaObject>("getInstance");
		  mPushServiceActivity.Call("startSession", appId, apiKey, ServicesIds.MarketAppId);

    }

    public void StartSession()
    {
      if (Application.platform != RuntimePlatform.Android)
        return;
      
      mRichmedia.Call("startSession");
    }

    public void Show()
    {
      if (Application.platform != RuntimePlatform.Android)
        return;
      if (mRichmedia != null)
        mRichmedia.Call("show");
    }

    /// <summary>
    /// Unity calls this after each scene load with the scene's build index. After index 1, it shows
    /// rich media two seconds later unless it is already showing.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
      // Invoke finds Show by its string name, so renaming Show stops this without any error.
      if (!_isShow && level == 1)
        Invoke("Show", 2f);
    }
  }
}

/*
 * Shows a rating prompt once the app has been launched enough times, stores the player's answer in
 * PlayerPrefs, and raises votingComplite when the flow ends. The first instance to wake becomes a
 * persistent singleton that the static members rely on. InternetSuccessful counts launches and
 * decides between ShowVoting and finishing, while InternetFailed finishes at once. A pressed
 * button's text is routed by alertButtonClicked. The rate path goes through StartParentControl,
 * which a subclass must call back, and then reaches DisplayProduct half a second later.
 */
using CytaVan;
using UnityEngine;

namespace Assets.Scripts.Com.Services.Voting
{
public class AbstractVotingManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the launch counter; LaterVoting resets it to 0 so the count starts over.
    /// </summary>
    public const string CountStartPrefsName = "COUNT_START_GAME";
    /// <summary>
    /// PlayerPrefs flag where 0 lets the prompt appear; NeverVoting and DisplayProduct set it to 1,
    /// which blocks every later prompt.
    /// </summary>
    public const string VotingAvalibalPrefsName = "AVALIBAL_VOTING";

    protected const string ButtonRateKey = "Service.yesGreat";
    protected const string ButtonLaterKey = "Service.later";
    protected const string ButtonNotShowKey = "Service.notReally";

    /// <summary>
    /// Static, so subscribers stay attached across manager instances; VotingComplete raises it at
    /// the end of each button press and each skipped check.
    /// </summary>
    public static event System.Action votingComplite;

    [SerializeField]
    private string _productId = string.Empty;

    protected string ButtonRateName;
    protected string ButtonLaterName;
    protected string ButtonNotShowName;

    /// <summary>
    /// Read by the static ShowVoting and VotingButtonAction, which fail with a null reference if no
    /// manager has woken yet.
    /// </summary>
    private static AbstractVotingManager _instance;
    
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Start()
    {
    }

    protected virtual void StartVoting()
    {
        
    }

    protected void InternetSuccessful()
    {
        // Example: a stored 4 becomes 5, which meets the threshold, so the prompt path runs if the
        // flag is still 0; a stored 2 becomes 3 and finishes instead.
        int countStart = PlayerPrefs.GetInt(CountStartPrefsName, 0);
        countStart++;
        PlayerPrefs.SetInt(CountStartPrefsName, countStart);

        if (countStart >= 5 && PlayerPrefs.GetInt(VotingAvalibalPrefsName, 0) == 0)
        {
            ShowVoting();
        }
        else
        {
            VotingComplete();
        }
    }

    protected void InternetFailed()
    {
        VotingComplete();
    }

    private static void ShowVoting()
    {
        NativeWindowLabels labels = _instance.GetVotingWindowLabels();
    }

    protected virtual NativeWindowLabels GetVotingWindowLabels()
    {
        return null;
    }

    /// <summary>
    /// Takes the label of the pressed button and compares it with the three name fields; text that
    /// matches none still reaches VotingComplete. Completion fires here, before the delayed
    /// DisplayProduct runs.
    /// </summary>
    void alertButtonClicked(string text)
    {
        if (text == ButtonRateName)
        {
            VotingButtonAction();
        }
        else if (text == ButtonLaterName)
        {
            LaterVoting();
        }
        else if (text == ButtonNotShowName)
        {
            NeverVoting();
        }

        VotingComplete();
    }

    public static void VotingButtonAction()
    { 
       _instance.StartParentControl(_instance.ParentControlComplite);
    }

    protected void VotingComplete()
    {
        if (votingComplite != null)
        {
            votingComplite();
        }
    }

    /// <summary>
    /// The base version never calls completeControl, so a subclass must call it for the rate path
    /// to continue to Voting.
    /// </summary>
    protected virtual void StartParentControl(System.Action completeControl)
    {
        
    }

    protected void ParentControlComplite()
    {  
        Voting();
    }

    void Voting()
    {
        // Invoked by method name after 0.5 seconds, so renaming DisplayProduct stops the call
        // without a compile error.
        Invoke("DisplayProduct", 0.5f);
    }

    void DisplayProduct()
    {
        PlayerPrefs.SetInt(VotingAvalibalPrefsName, 1);
        // Display product
        Debug.Log("USE VOTE.show store window");
        OnVoting();
    }

    protected virtual void OnVoting()
    {
    }

    void LaterVoting()
    {
        // After "later", five more InternetSuccessful calls are needed before the prompt can show
        // again.
        PlayerPrefs.SetInt(CountStartPrefsName, 0);   
    }

    void NeverVoting()
    {
        PlayerPrefs.SetInt(VotingAvalibalPrefsName, 1);
    }
}
}

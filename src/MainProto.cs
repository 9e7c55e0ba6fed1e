/*
 * Runs one level. It tracks score, coins and distance from player events and writes them to the
 * GUI. When the player is about to die, it offers a continue paid with mini chups or with a reward
 * ad. It also handles pause, the challenge-complete popup, end-of-run popups and saving totals to
 * GlobalValues.
 */
using System;
using UnityEngine;
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;

public class MainProto : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance; GetLevel reads through it.
	/// </summary>
	public static MainProto instance;
	
	[SerializeField]
	private LevelsDictionary.Level _levelID;
	
	/// <summary>
	/// Run-local totals; _coins also grows by coins bought in the shop during the run.
	/// </summary>
	private int _scores,_coins;
	/// <summary>
	/// Coins already added to GlobalValues.CoinCounter, so each SaveParams adds only the
	/// difference.
	/// </summary>
	private int _savedCoins;
	/// <summary>
	/// Furthest player Z reached so far; it only grows.
	/// </summary>
	private float _distance;

	/// <summary>
	/// Suffix appended to the meters text; it stays empty when the level's challenge has no
	/// distance goal.
	/// </summary>
	private string _totalMeters = string.Empty;
	
	private GameInterfaceRelation _objectGUI;
	
	/// <summary>
	/// Continue cost in mini chups, taken from the death count the player reports.
	/// </summary>
	private int _galraliaDeadCount;
	
	private float _deadTime;
	
	/// <summary>
	/// Held in a field so each pause popup gets the same callback, which unpauses on close.
	/// </summary>
	private System.Action pauseDelegate;

	/// <summary>
	/// Lets the challenge-complete popup and state update happen once per run.
	/// </summary>
	private bool _checkShowCompletePopup = true;
	
	private bool isGameEnd;
	
	/// <summary>
	/// Blocks repeat ad taps while a connection check is pending; both check callbacks clear it.
	/// </summary>
	private bool _lockAd;
	
	public LevelsDictionary.Level CurrentLevelID
	{
		get
		{
			return _levelID;
		}
	}
	
	public int CurrentScore
	{
		get
		{
			return _scores;
		}
	}
	
	public int CollectedCoins
	{
		get
		{
			return _coins;
		}
	}
	
	public int TraveledDistance
	{
		get
		{
			// Truncates toward zero, so 12.9 meters reads as 12.
			return (int)_distance;
		}
	}
	
	public int GalraliaDeadCount
	{
		get 
		{
			return _galraliaDeadCount;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		isGameEnd = false;
		
		InterfaceInit();
		
		var challenge = LevelsChallengeDictionary.GetChallengeByLevel(_levelID);
		string pullMeters = challenge.Distance;
		
		// if there is a goal -> init distance
		if (!string.IsNullOrEmpty(pullMeters))
		{
			// Example: a goal of "500" gives "/500", so the meters text shows "120/500".
			_totalMeters = "/" + pullMeters;
		}
		pauseDelegate = PauseCallback;
	}
	
	private void InterfaceInit()
	{
		// The counters and handlers below write to _objectGUI, so it must be set before any of
		// them runs.
		_objectGUI = FindObjectOfType<GameInterfaceGUI>().GetGUIParams();
		
		_objectGUI.RestartScreen.OnClick += RestartLevel;
		_objectGUI.PauseButton.OnClick += Pause;
		
		_objectGUI.ContinueView.OnUseMiniChups += UseMiniChups;
		_objectGUI.ContinueView.OnUseAd += UseAdToContinue;
		
        _objectGUI.MiniChups.text = GlobalValues.MiniChups.ToString();

        _objectGUI.BackButton.OnClick += SaveParams;
	}
	
	/// <summary>
	/// OnEnable runs before Start, so ProtoPlayer.instance must already exist here; GUI events are
	/// subscribed in InterfaceInit instead, once _objectGUI is found.
	/// </summary>
	void OnEnable()
	{
		ProtoPlayer.instance.OnScoreAdded += AddScore;
		ProtoPlayer.instance.OnDead += ShowDeadScreen;
		ProtoPlayer.instance.OnPicked += AddPickedElement;
		ProtoPlayer.instance.OnPickedObject += AddPickedElement;
		ProtoPlayer.instance.OnCoinAdded += AddCoin;
		ProtoPlayer.instance.OnEscapeDeath += ShowMiniChupsUseScreen;
		ProtoPlayer.instance.OnCompleteRun += OnEndOfGame;

		ShopManager.OnSuccessBuy += OnSuccessBuyCallback;
		GlobalValues.globalValuesChanged += UpdateValues;
	}
	
	void OnDisable()
	{
		ProtoPlayer.instance.OnScoreAdded -= AddScore;
		ProtoPlayer.instance.OnDead -= ShowDeadScreen;
		ProtoPlayer.instance.OnPicked -= AddPickedElement;
		ProtoPlayer.instance.OnPickedObject -= AddPickedElement;
		ProtoPlayer.instance.OnCoinAdded -= AddCoin;
		ProtoPlayer.instance.OnEscapeDeath -= ShowMiniChupsUseScreen;
		ProtoPlayer.instance.OnCompleteRun -= OnEndOfGame;

		_objectGUI.RestartScreen.OnClick -= RestartLevel;
		_objectGUI.PauseButton.OnClick -= Pause;
		
		_objectGUI.ContinueView.OnUseMiniChups -= UseMiniChups;
		_objectGUI.ContinueView.OnUseAd -= UseAdToContinue;

        _objectGUI.BackButton.OnClick -= SaveParams;

		ShopManager.OnSuccessBuy -= OnSuccessBuyCallback;
		GlobalValues.globalValuesChanged -= UpdateValues;
	}
	
	public void AddCoin(int val)
	{
		// After OnEndOfGame, coin and score events are ignored so the saved totals match what was
		// shown.
		if (isGameEnd) return;

		_coins += val;
		
		_objectGUI.Coins.text = _coins.ToString();
	}
	
	public void AddScore(int val)
	{
		if (isGameEnd) return;

		_scores += val;
		
		_objectGUI.Score.text = _scores.ToString();
	}
	
	/// <summary>
	/// Only the "MiniChups" game ID does more than refresh the parts counter: it adds one to the
	/// global stock and updates its text.
	/// </summary>
	public void AddPickedElement(AbstractCreatableObject obj)
	{
		_objectGUI.GalraliaParts.text = ProtoPlayer.instance.PickedGalraliaParts.ToString();
		
		switch (obj.GameID)
		{
			case ("MiniChups"):
				GlobalValues.MiniChups += 1;
				_objectGUI.MiniChups.text = GlobalValues.MiniChups.ToString();
				break;
		}
	}
	
	private void AddPickedElement(GalraliaObjectType obj)
	{
		_objectGUI.GalraliaParts.text = ProtoPlayer.instance.PickedGalraliaParts.ToString();
		
		switch (obj)
		{
			case GalraliaObjectType.MiniChups:
				GlobalValues.MiniChups += 1;
				break;
		}
	}
	
	public void ShowDeadScreen()
	{
		_objectGUI.ContinueView.gameObject.SetActive(false);
		_objectGUI.PauseButton.gameObject.SetActive(true);
		TimeManager.ChangeToDefault();
	}
	
	/// <summary>
	/// Slows time, hides pause, and shows the continue view with the cost as "x" plus the death
	/// count, then drains the bar over waitTime seconds.
	/// </summary>
	private void ShowMiniChupsUseScreen(float waitTime, int deathCount)
	{
		TimeManager.ChangeToSlow();
		_objectGUI.PauseButton.gameObject.SetActive(false);
		
		_objectGUI.ContinueView.SetMiniChupsCostText("x" + deathCount.ToString());
		
		_galraliaDeadCount = deathCount;
		
		_objectGUI.ContinueView.ProgressBar.Value = 1f;
		_deadTime = waitTime;
		_objectGUI.ContinueView.gameObject.SetActive(true);
		// Started by name so that ResumeGame can stop it by the same name.
		StartCoroutine("ChangeProgressBar");
	}
	
	IEnumerator ChangeProgressBar()
	{
		float elapsedTime = 0f;
		while (elapsedTime < _deadTime) {
			// Example: with _deadTime 3, after 1.5 s the bar shows 0.5; Time.deltaTime is scaled,
			// so it drains in game time.
			_objectGUI.ContinueView.ProgressBar.Value = 1f - elapsedTime / _deadTime;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
	}
	
	private void ResumeGame()
	{
		ProtoPlayer.instance.ResumeGame();
		TimeManager.ChangeToDefault();
		_objectGUI.ContinueView.gameObject.SetActive(false);
		_objectGUI.PauseButton.gameObject.SetActive(true);
		StopCoroutine("ChangeProgressBar");
	}
	
	/// <summary>
	/// The cost equals the death count, so a third death costs 3. When short, time stops and the
	/// shop opens; its close callback tries again.
	/// </summary>
	private void UseMiniChups()
	{
		int costVal = _galraliaDeadCount;
		
		if (GlobalValues.MiniChups >= costVal)
		{
			GlobalValues.MiniChups -= costVal;
			Debug.Log("mini chups used");
			ResumeGame();
		}
		else
		{
			Debug.Log("Show buy screen");
			
			TimeManager.ChangeToStop();
			
			PopupManager.ShowPopup(PopupType.Shop,ShopPopupCloseCallback);
		}
	}
	
	private void UseAdToContinue()
	{
		if (_lockAd) return;

		_lockAd = true;
		
		InternetConnection.CheckConnection(
			()=>{
				// Cleared first, so the early returns below still leave the button usable on the
				// next tap.
				_lockAd = false;
				
				// If no ad is available, this returns and a later tap tries again.
				if (!AdvertismentController.IsRewardAdAvailable ()) return;
				if (!AdvertismentController.IsVideoAdAvailable ()) return;
				
				// Both handlers are removed in OnContinueByReward and in OnAdFailed, so each shown
				// ad holds one pair.
				AdvertismentController.onRewardAdRecieved += OnContinueByReward;
				AdvertismentController.onAdFailed += OnAdFailed;

				// Time stays stopped while the ad plays; success resumes default speed, failure
				// returns to slow.
				TimeManager.ChangeToStop();
				
				AdvertismentController.ShowRewardAd("continueGame");
			},
			()=>{_lockAd = false;},
			InternetConnection.ConnectionLostMessage.none
			);
	}
	
	private void OnContinueByReward(string tag)
	{
		Debug.Log("continue by reward");
		AdvertismentController.onRewardAdRecieved -= OnContinueByReward;
		AdvertismentController.onAdFailed -= OnAdFailed;
		ResumeGame();
	}
	
	private void OnAdFailed()
	{
		Debug.Log("reward resume failed");
		AdvertismentController.onRewardAdRecieved -= OnContinueByReward;
		AdvertismentController.onAdFailed -= OnAdFailed;
		TimeManager.ChangeToSlow();
	}

	private void ShopPopupCloseCallback()
	{
		// Ignores the close while another window is still shown.
		if (PopupManager.IsWindowShowed) return;

		Debug.Log("shop is closed return to slow?");
		
		int costVal = _galraliaDeadCount;
		
		if (GlobalValues.MiniChups >= costVal)
		{
			// Re-enters UseMiniChups, which now passes its check and resumes the run.
			UseMiniChups();
		}
		else
		{
			// Back to slow time so the continue countdown goes on.
			TimeManager.ChangeToSlow();
		}
	}
	
	private void OnSuccessBuyCallback(ShopItem item)
	{
		switch (item.Item)
		{
			case ShopitemType.Coins:
				// Bought coins join the run total, so the next SaveParams also adds them to
				// CoinCounter.
				_coins += item.Count;
				_objectGUI.Coins.text = _coins.ToString();
				break;
		}
	}
	
	private void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	private void GoBack()
	{
		Application.LoadLevel("MainScreen");
	}
	
	private void Pause()
	{
		// Works as a toggle: the first press pauses and opens the options popup, a press while
		// paused closes it.
		if (!TimeService.IsPaused) {
			TimeService.Pause();

			if (CurrentLevelID == LevelsDictionary.Level.GameLevelInfinity) {
				PopupManager.ShowPopup(PopupType.InfinityOptions, pauseDelegate);
			}
			else {
				PopupManager.ShowPopup(PopupType.GameOptions,pauseDelegate);
			}
		}
		else {
			PopupManager.ClosePopup();
		}
	}
	
	private void PauseCallback()
	{
		TimeService.Unpause();
	}

	void Update()
	{
		CountDistance();

		CheckComplete();
	}
	
	void CountDistance()
	{
		if (ProtoPlayer.instance.PlayerPosZ > _distance && !isGameEnd) {
			// Example: Z 12.9 with _distance 10.4 scores 12 - 10 = 2. The fraction stays in
			// _distance, so score follows whole meters.
			int diff = (int)ProtoPlayer.instance.PlayerPosZ - (int)_distance;
			AddScore(diff);
			_distance = ProtoPlayer.instance.PlayerPosZ;
			_objectGUI.Meters.text = ((int)_distance).ToString() + _totalMeters;
		}
	}

	void CheckComplete()
	{
		// Only levels with a non-zero track length have a completion check.
		if (AbstractGoal.instance.TrackLength != 0) {
			if (_checkShowCompletePopup) {
				if (_distance >= AbstractGoal.instance.MetersTrackLength) {
					TimeManager.ChangeToStop();
					PopupManager.ShowPopup(PopupType.ChallengeCompletePopup,TimeManager.ChangeToDefault);
					
					var challenge = LevelsChallengeDictionary.GetChallengeByLevel(CurrentLevelID);
					LevelsChallengeDictionary.LevelChallenge particularChallenge = 
						LevelsChallengeDictionary.GetEnumByClass(challenge);
					
					GlobalValues.SetChallengeState(particularChallenge,true);
					_checkShowCompletePopup = false;
				}
			}
		}
	}
	
	void OnEndOfGame(bool isSuccesed)
	{
		// Set first so coin and score events that arrive later are ignored.
		isGameEnd = true;

		// This is saved before the popups; the back button also saves, and each save adds only the
		// coins that the one before did not.
		SaveParams();

		_objectGUI.PauseButton.enabled = false;
		
		// Victory needs both a successful run and goal state 1; anything else shows a lose popup
		// for the level type.
		if (isSuccesed && AbstractGoal.instance.GoalState == 1) 
        {
			PopupManager.ShowPopup(PopupType.GameVictory);
            PlaySound(SoundAction.PlayerOnFinish);
		}
        else 
        {
			if (CurrentLevelID == LevelsDictionary.Level.GameLevelInfinity) {
				PopupManager.ShowPopup(PopupType.GameLoseInfinity);
			}
			else {
				PopupManager.ShowPopup(PopupType.GameLose);
			}

            PlaySound(SoundAction.SoundLose);
		}	
	}
	
	void SaveParams()
	{
		// Example: 25 coins saved earlier by the back button and 40 now adds 15.
		GlobalValues.CoinCounter += _coins - _savedCoins;
		_savedCoins = _coins;
		GlobalValues.SetScore(_levelID, _scores);
	}
	
	public float GetRunProgress()
	{
		float mult = 1f;
		
		
		// Example: Z 150 on a 300 meter track gives 0.5. It is clamped at 1, and with no track
		// length it reads 1.
		if (AbstractGoal.instance.MetersTrackLength > 0f) {
			mult = ProtoPlayer.instance.PlayerPosZ / AbstractGoal.instance.MetersTrackLength;
			
			if (mult > 1f) {
				mult = 1f;
			}
		}
		
		
		return mult;
	}
	

	void UpdateValues()
	{
		_objectGUI.MiniChups.text = GlobalValues.MiniChups.ToString();
	}
	
	void PlaySound (SoundAction act)
	{
		// play sound
		if (GameSoundController.instance != null) {
			GameSoundController.instance.PlaySound(act);
		}
	}
	
	/// <summary>
	/// Reads through the static instance, so it needs Awake to have run.
	/// </summary>
	public static LevelsDictionary.Level GetLevel()
	{
		return instance._levelID;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Going to the background mid-run opens the pause menu, unless a popup is already showing.
		if (pauseStatus && !TimeService.IsPaused && ProtoPlayer.instance.IsInGame)
		{
			if (!PopupManager.IsWindowShowed) {
                Pause();
            }
		}
	}
}

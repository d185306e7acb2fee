/*
 * Runs the in-game HUD and the menu screens. Awake sets up the water, hunger and health meters and
 * subscribes to their threshold events, which are forwarded to GameController. Each frame, Update
 * drains water and hunger, refills stamina and advances the eat bar. UpdateMenuUI redraws the
 * menus from values persisted in Controller. Purchase and upgrade handlers spend currency through
 * CanPurchase and then refresh the relevant UI. Button handlers pass presses on to the player
 * through GameController.SharedController(). Every subscription made in Awake is removed in
 * OnDestroy, so the two lists must be changed together.
 */
using Mad;
using System;
using static Constants;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	public GameObject gameUIObj;
	public GameObject mapUIObj;
	public GameObject menuUIObj;

	public InputField nameField;

	public Text gameTitleText;
	public Text levelText;
	public Text[] adventurePointsText;
	public Text designAdventurePointsText;
	public Text currencyText;

	public Text helpText;
	public Text msgText;
	public Text adShowText;
	public Text[] levelTextsGameplay;
	public Text instructionsText;

	public Text attackUpgradeText; 
	public Text strengthUpgradeText; 
	public Text staminaUpgradeText; 

	public Text invincibilityButtonText;
    public Text iceBallButtonText;
    public Text fireballButtonText;
	public Text lighteningButtonText;

	public Text currentInvincibilitiesText;
	public Text currentIceBallsText;
	public Text currentFireballsText;
	public Text currentLighteningBoltsText;

	public Text removeAdsBonusPointsText;
	public Text freeVideoBonusPointsText;
	public Text inApp1PointsText;
	public Text inApp2PointsText;

	public Text musicText;
	public Text sfxText;
	public Text booksText;

	public Text gameOverMessageText;
	public Text scoreText;

	public Slider musicSlider;
	public Slider sfxSlider;


	public UIProgressBar strengthSlider;
	public UIProgressBar attackSlider;
	public UIProgressBar staminaSlider;

	public UIProgressBar levelProgressSlider;
	public UIProgressBar gameMenuStaminaSlider;
	public UIProgressBar eatProgressBar;

	public Button drinkButton;
	public Button eatButton;
	public Button invincibilityButton;
    public Button iceBallButton;
    public Button fireballButton;
	public Button lighteningButton;
	public Button runButton;
	public Button meResetBossesButton;
	public Button pickUpButton;
	public Button dropButton;
	public Button questsButton;
	public Button callButton;

	public Button gameQuitButton;
	
	public EnableDisableButton menuLighteningButton;
	public EnableDisableButton menuInvincibilityButton;
    public EnableDisableButton menuIceBallButton;
    public EnableDisableButton menuFireballButton;

	public KTSlider healthSlider;
	public KTSlider waterSlider;
	public KTSlider hungerSlider;
	public RectTransform[] sliderTransforms;

	public Popup popup;
	public Popup familyPopup;

	public QualityButton qualityButton;

	public GameObject gameOverItems;
	public GameObject paidItems;
	public GameObject freeItems;
	public GameObject restorePurchasesButton;
	public GameObject removeAdsButton;

	/// <summary>
	/// Set and cleared by the drink button handlers; while true, CheckHungerCondition refills water
	/// instead of draining it.
	/// </summary>
	bool isDrinkButtonPressed;
	/// <summary>
	/// True while the enemy-eat button is held; UpdateEatBar only advances the bar while this is
	/// set.
	/// </summary>
	bool isEatButtonPressed;
	/// <summary>
	/// When false, CheckHungerCondition stops draining both water and hunger, although drinking
	/// still refills water.
	/// </summary>
	bool canDecreaseMeters = true;

	void Awake ()
	{
		// Controller is initialised here in Awake so its data is ready before Start calls
		// UpdateMenuUI.
		Controller.Init();
		instructionsText.text = string.Empty;
		helpText.text = string.Empty;
		adShowText.text = string.Empty;
		msgText.text = string.Empty;
		
		waterSlider.Init(1f);
		// Water and hunger are lowered by 0.25 right after Init, so play begins with both meters
		// below their initial value.
		waterSlider.DecrementSliderValue(0.25f);
		
		hungerSlider.Init(1f);
		hungerSlider.DecrementSliderValue(0.25f);
		
		healthSlider.SliderEmpty += SliderEmpty;
		healthSlider.SliderLessThan20 += HealthSliderLessThan20;

		waterSlider.SliderEmpty += SliderEmpty;
		waterSlider.SliderLessThan30 += WaterSliderLessThan30;

		hungerSlider.SliderEmpty += SliderEmpty;
		hungerSlider.SliderLessThan30 += HungerSliderLessThan30;

		// Context buttons start hidden. ShowDrinkButton(false) also runs DrinkButtonReleased,
		// whose null checks let it run this early.
		ShowDrinkButton(false);
		ShowEatButton(false);
		ShowDropDownButton(false);
		ShowPickUpButton(false);
		DisableCallButton();

		menuFireballButton.Init();
		menuLighteningButton.Init();
		menuInvincibilityButton.Init();
        menuIceBallButton.Init();
	}

	// Use this for initialization
	void Start ()
	{
		UpdateMenuUI();
	}

	/// <summary>
	/// Removes exactly the handlers added in Awake, so the meters keep no references to this
	/// destroyed component.
	/// </summary>
	void OnDestroy()
	{
		healthSlider.SliderEmpty -= SliderEmpty;
		healthSlider.SliderLessThan20 -= HealthSliderLessThan20;

		waterSlider.SliderEmpty -= SliderEmpty;
		waterSlider.SliderLessThan30 -= WaterSliderLessThan30;

		hungerSlider.SliderEmpty -= SliderEmpty;
		hungerSlider.SliderLessThan30 -= HungerSliderLessThan30;
	}

	// Update is called once per frame
	void Update ()
	{
		// Meter drain, stamina regeneration and eat progress are all frame-rate independent
		// because each scales its step by Time.deltaTime.
		CheckHungerCondition ();
		IncreaseStamina();
		UpdateEatBar();
	}

	public void InitializeHealth (int health)
	{
		healthSlider.Init (health);
	}

	/// <summary>
	/// Shared handler for the empty event of all three meters; which meter emptied is not passed
	/// on.
	/// </summary>
	void SliderEmpty ()
	{
		GameController.SharedController ().SliderEmpty ();
	}

	void QueenSliderEmpty ()
	{
		SliderEmpty ();
		GameController.SharedController ().ShowTipText ("Your King is out of energy. Game over!", 5f);
	}

	void HealthSliderLessThan20 ()
	{
		GameController.SharedController ().SliderLessThan20 ("Energy Low,\nHunt Now!");
	}

	void QueenHealthSliderLessThan20 ()
	{
		GameController.SharedController ().SliderLessThan20 ("Your King is getting hungry!");
	}

	/// <summary>
	/// Fires on the water meter's below-30 event but reuses GameController's below-20 warning path
	/// with thirst text.
	/// </summary>
	void WaterSliderLessThan30 ()
	{
		GameController.SharedController ().SliderLessThan20 ("Your Wolf is getting thirsty!");
	}

	void HungerSliderLessThan30 ()
	{
		GameController.SharedController ().SliderLessThan20 ("Your Wolf is getting hungry!");
	}

	/// <summary>
	/// Regenerates at 0.05 per second, so an empty bar takes about 20 seconds to refill;
	/// DepleteStaminaBar drains it three times faster.
	/// </summary>
	void IncreaseStamina ()
	{
		if (gameMenuStaminaSlider.fillAmount < 1f)
		{
			gameMenuStaminaSlider.fillAmount += Time.deltaTime * 0.05f;
		}
	}

	/// <summary>
	/// Only runs while the eat button is visible. At 0.5 per second a held button fills the bar in
	/// 2 seconds. On reaching 1, the player's eat completes and EnemyEatReleased resets the bar to
	/// 0, so each fill completes only once.
	/// </summary>
	void UpdateEatBar ()
	{
		if (eatButton.gameObject.activeSelf)
		{
			if (eatProgressBar.fillAmount < 1f && isEatButtonPressed)
			{
				eatProgressBar.fillAmount += Time.deltaTime * 0.5f;
			}
			
			if (eatProgressBar.fillAmount >= 1f)
			{
				GameController.SharedController().player.EatComplete(true);
				EnemyEatReleased();
			}
		}
	}

	/// <summary>
	/// Drinking replaces the water drain (the else branch) rather than adding to it, while hunger
	/// keeps draining during drinking. Hunger falls at 0.002 per second, twice the 0.001 water
	/// drain rate.
	/// </summary>
	void CheckHungerCondition ()
	{
		if (isDrinkButtonPressed)
		{
			waterSlider.IncrementSliderValue (Time.deltaTime * 0.05f);
		}
		else if (canDecreaseMeters)
		{
			waterSlider.DecrementSliderValue (Time.deltaTime * 0.001f);
		}

		if (canDecreaseMeters)
		{
			hungerSlider.DecrementSliderValue (Time.deltaTime * 0.002f);
		}
	}

	/// <summary>
	/// Not a pure check: on success the price is deducted immediately. A price equal to the balance
	/// succeeds and leaves 0, and a failed check changes nothing.
	/// </summary>
	bool CanPurchase (int price)
	{
		int currency = Controller.GetCurrency ();
		if (currency >= price)
		{
			Controller.UpdateCurrency (-price);
			return true;
		}

		return false;
	}
	
	void PlayUpgradeSound ()
	{
		GameController.SharedController().soundManager.PlayUpgradeSound ();
	}

	public void ShowLowCurrencyPopup ()
	{
		ShowPopup ("Not enough Adventure\nPoints to purchase this item.", HidePopup);
	}

	void ShowVideoNotAvailablePopup ()
	{
		ShowPopup ("No Video Available\nTry Again Later.", HidePopup);
	}
	
	void ShowVideoCompletePopup ()
	{
		ShowPopup ("Video Complete." + "\nYou earned " + Controller.GetRewardVideoValue () + ".", HidePopup);
	}

	public void ShowPopup (string text, Popup.PopupDelegate buttonCallback)
	{
		popup.Init (text, buttonCallback);
	}

	public void HidePopup ()
	{
		popup.Hide ();
	}

	void UpdatePlayerUI ()
	{
		nameField.text = Controller.GetUserName ();

		if (levelText != null)
			levelText.text = Controller.GetLevel ().ToString ();

		if (gameTitleText != null)
			gameTitleText.text = (Controller.mainCharacter + " WORLD").ToUpper ();

		for (int i = 0; i < adventurePointsText.Length; i++)
		{
			// Format "n0" adds culture-specific group separators with no decimals, so 12500 shows
			// as "12,500" under en-US.
			adventurePointsText [i].text = Controller.GetCurrency ().ToString ("n0");
		}
		designAdventurePointsText.text = "POINTS: " + Controller.GetCurrency ().ToString ("n0");

		// Set Reset Bosses button
		if (meResetBossesButton)
		{
			// The reset button appears only when bosses, super bosses and enemy clans are all
			// defeated; otherwise it is hidden.
			bool show = (Controller.AreAllBossesDefeated() && Controller.AreAllSuperBossesDefeated() && Controller.AreAllEnemyClansDefeated());
			meResetBossesButton.gameObject.SetActive(show);
		}
	}

	public void UpdateUpgradesUI ()
	{
		// Each stat tops out at 10 points, so 4 points fills 0.4 of the bar.
		attackSlider.fillAmount = Controller.GetAttackPoints () / 10f;
		strengthSlider.fillAmount = Controller.GetStrengthPoints () / 10f;
		staminaSlider.fillAmount = Controller.GetStaminaPoints () / 10f;

		strengthUpgradeText.text = Controller.GetStrengthUpgradePrice().ToString() + " AP";
		attackUpgradeText.text = Controller.GetAttackUpgradePrice().ToString() + " AP";
		staminaUpgradeText.text = Controller.GetStaminaUpgradePrice().ToString() + " AP";

		// A maxed stat hides its price button's parent. This method never reactivates those
		// parents.
		if (attackSlider.fillAmount >= 1f)
		{
			attackUpgradeText.transform.parent.gameObject.SetActive(false);
		}

		if (strengthSlider.fillAmount >= 1f)
		{
			strengthUpgradeText.transform.parent.gameObject.SetActive(false);
		}

		if (staminaSlider.fillAmount >= 1f)
		{
			staminaUpgradeText.transform.parent.gameObject.SetActive(false);
		}

		// These labels read Controller's price fields, while the Purchase methods below charge
		// literal amounts, so the two must be changed together.
		invincibilityButtonText.text = Controller.invincibilityPrice.ToString () + " AP";
        fireballButtonText.text = Controller.fireballPrice.ToString() + " AP";
        iceBallButtonText.text = Controller.iceBallPrice.ToString() + " AP";
        lighteningButtonText.text = Controller.lighteningBoltPrice.ToString () + " AP";

		removeAdsBonusPointsText.text = Controller.removeAdsBonusPoints + " AP";
		freeVideoBonusPointsText.text = Controller.GetRewardVideoValue () + " AP";
		inApp1PointsText.text = Controller.inApp1Points + " AP";
		inApp2PointsText.text = Controller.inApp2Points + " AP";

		int numInvincibilities = Controller.GetInvincibilites ();
        int numIceBalls = Controller.GetIceBalls ();
        int numFireballs = Controller.GetFireballs ();
		int numLightenings = Controller.GetLightenings ();

		// Each ability count label's parent is shown only when the player owns at least one; at
		// zero the old number stays hidden.
		if (numInvincibilities > 0)
		{
			currentInvincibilitiesText.text = numInvincibilities.ToString ();
			currentInvincibilitiesText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentInvincibilitiesText.transform.parent.gameObject.SetActive (false);
		}

        if (numIceBalls > 0)
        {
            currentIceBallsText.text = numIceBalls.ToString ();
            currentIceBallsText.transform.parent.gameObject.SetActive (true);
        }
        else
        {
            currentIceBallsText.transform.parent.gameObject.SetActive (false);
        }

        if (numFireballs > 0)
		{
			currentFireballsText.text = numFireballs.ToString ();
			currentFireballsText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentFireballsText.transform.parent.gameObject.SetActive (false);
		}
		
		if (numLightenings > 0)
		{
			currentLighteningBoltsText.text = numLightenings.ToString ();
			currentLighteningBoltsText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentLighteningBoltsText.transform.parent.gameObject.SetActive (false);
		}
		
		bool isMagicCraftedLightening = Controller.IsMagicCrafted (MagicType.kLightening);
		bool isMagicCraftedInvincibility = Controller.IsMagicCrafted (MagicType.kInvincibility);
        bool isMagicCraftedIceBall = Controller.IsMagicCrafted (MagicType.kIceBall);
        bool isMagicCraftedFireball = Controller.IsMagicCrafted (MagicType.kFireball);
		
		menuLighteningButton.Enable (isMagicCraftedLightening);
		menuInvincibilityButton.Enable (isMagicCraftedInvincibility);
        menuIceBallButton.Enable (isMagicCraftedIceBall);
        menuFireballButton.Enable (isMagicCraftedFireball);

		// Player damage is recalculated only when a player exists, which lets this run from the
		// menu with no player spawned.
		if (GameController.SharedController().player)
		{
            GameController.SharedController().player.UpdateDamageValue();
		}
	}

	void UpdateSettingsUI ()
	{
		qualityButton.SetQualityLevel ();

		musicSlider.value = Controller.GetMusicValue ();
		sfxSlider.value = Controller.GetSFXValue ();
	}

	void UpdateGetAPUI ()
	{
		paidItems.SetActive(false);
        // localPosition returns a copy of the struct, so the x change only takes effect when the
        // copy is assigned back to the transform.
        var freeItemsPosition = freeItems.transform.localPosition;
			freeItemsPosition.x = -190;
		restorePurchasesButton.SetActive(false);
		removeAdsButton.SetActive(false);
		freeItems.transform.localPosition = freeItemsPosition;
	}

	/// <summary>
	/// The popup reads the reward value before UpdateRewardVideoValue changes it, so the message
	/// matches the amount just granted. The callback is unregistered at the end so one video pays
	/// out once.
	/// </summary>
	void RewardedVideoComplete ()
	{
		Controller.UpdateCurrency (Controller.GetRewardVideoValue ());
		ShowVideoCompletePopup ();
		Controller.UpdateRewardVideoValue ();
		
		UpdateMenuUI ();
		UpdateGameplayCurrencyText (Controller.GetRewardVideoValue ());
		AdManager.UnRegisterRewardVideoCompletion ();
	}

	public void OnEndEditName (string name)
	{
		// An empty name is ignored, leaving the previously stored user name in place.
		if (name.Equals (string.Empty) || name == null)
			return;

		Controller.SetUserName (name);
	}

	public void UpdateMenuUI ()
	{
		// Refreshes player info, upgrades, settings and the points screen; purchases and rewards
		// call this to redraw the whole menu.
		UpdatePlayerUI ();
		UpdateUpgradesUI ();
		UpdateSettingsUI ();
		UpdateGetAPUI ();
	}

	public void UpdateGameUI ()
	{
		// Each in-game ability button is visible only while its stored count is above zero, so
		// using the last charge hides it.
		int numInvincibilities = Controller.GetInvincibilites ();
        int numIceBalls = Controller.GetIceBalls ();
        int numFireballs = Controller.GetFireballs ();
		int numLightenings = Controller.GetLightenings ();

		bool enableInvincibility = false;
        bool enableIceBalls = false;
        bool enableFireballs = false;
        bool enableLightenings = false;

		if (numInvincibilities > 0)
		{
			enableInvincibility = true;
		}

        if (numIceBalls > 0)
        {
            enableIceBalls = true;
        }
        
        if (numFireballs > 0)
        {
            enableFireballs = true;
        }
        
        if (numLightenings > 0)
        {
            enableLightenings = true;
        }
        
        invincibilityButton.gameObject.SetActive(enableInvincibility);
        iceBallButton.gameObject.SetActive(enableIceBalls);
        fireballButton.gameObject.SetActive(enableFireballs);
		lighteningButton.gameObject.SetActive(enableLightenings);
	}

	public void UpdateGameplayLevel ()
	{
		for (int i = 0; i < levelTextsGameplay.Length; i++)
		{
			levelTextsGameplay [i].text = Controller.GetLevel ().ToString ();
		}
	}

	public void UpdateGameplayCurrencyText (int collectedCurrency)
	{
		int totalCurrency = Controller.GetTotalCurrency ();
		// The level band runs from (level − 1) × increment to level × increment. With level 3, an
		// increment of 1000 and a total of 2500, the text reads "2500/3000" and the fill is (2500
		// − 2000) / 1000 = 0.5.
		int maxCurrency = Controller.GetLevel () * Controller.levelIncrementScore;
		currencyText.text = totalCurrency + "/" + maxCurrency;

		float levelStartCurrency = maxCurrency - Controller.levelIncrementScore;
		float levelEndCurrency = maxCurrency;
		// Float operands keep the fill ratio from being truncated to 0 by integer division.
		float currentCurrency = totalCurrency;

		levelProgressSlider.fillAmount = (currentCurrency - levelStartCurrency) / (levelEndCurrency - levelStartCurrency);
	}

	/// <summary>
	/// Starts the hold that UpdateEatBar measures; the player runs its drink animation path with
	/// true during the hold.
	/// </summary>
	public void EnemyEatPressed ()
	{
		isEatButtonPressed = true;
		GameController.SharedController().player.StartDrink (true);
		GameController.SharedController().player.CheckForOwnershipForOnlineGame ();
		GameController.SharedController().player.SetEatingEnemyBeEaten (false);
	}

	/// <summary>
	/// Resets progress so the next press starts from zero; UpdateEatBar also calls this when a fill
	/// completes.
	/// </summary>
	public void EnemyEatReleased ()
	{
		isEatButtonPressed = false;
		eatProgressBar.fillAmount = 0f;
		GameController.SharedController().player.EndDrink ();
		GameController.SharedController().player.SetEatingEnemyBeEaten (true);
	}

	/// <summary>
	/// Identical text is skipped so repeated calls don't restart the fade. Otherwise the text fades
	/// out almost instantly, is swapped, then fades in over 0.5 seconds.
	/// </summary>
	public void SetMessageText (string text)
	{
		if (!text.Equals(msgText.text))
		{
			msgText.DOFade(0f, 0.01f).OnComplete(()=>{
				msgText.text = text;
				msgText.DOFade(1f, 0.5f);
			});
		}
	}

	public void ShowMessageText ()
	{
		msgText.gameObject.SetActive (true);
	}

	public void HideMessageText ()
	{
		msgText.gameObject.SetActive (false);
	}

	public void FadeOutMessageText ()
	{
		// Alpha is left at 0 once this finishes. ShowMessageText only reactivates the object, and
		// the text becomes visible again when SetMessageText fades in different text.
		msgText.DOFade(0f, 0.5f).OnComplete(() =>
		{
			HideMessageText();
		});
	}

	public void SetHelpText (string text)
	{
		helpText.text = text;
	}

	public void ShowHelpText ()
	{
		helpText.gameObject.SetActive (true);
	}

	public void HideHelpText ()
	{
		helpText.gameObject.SetActive (false);
	}

	public void SetAdText (string text)
	{
		adShowText.text = text;
	}

	public void ShowPickUpButton (bool show)
	{
		pickUpButton.gameObject.SetActive (show);
	}

	public void ShowDropDownButton (bool show)
	{
		dropButton.gameObject.SetActive (show);
	}

	public void PickUpPressed ()
	{
		// Picking up food swaps the eat and pick-up buttons for the drop button.
		ShowEatButton (false);
		ShowPickUpButton (false);
		ShowDropDownButton (true);
		GameController.SharedController().player.PickedUpFood ();
	}

	public void DropDownPressed ()
	{
		ShowDropDownButton (false);
		GameController.SharedController().player.DroppedFood ();
	}

	public void SetInstructionsText (string text)
	{
		// New instructions fade out over 0.5 seconds, then fade back in over 0.5 seconds after a
		// 2-second delay, about 3 seconds before they are fully shown.
		if (!text.Equals(instructionsText.text))
		{
			instructionsText.DOFade(0f, 0.5f).OnComplete(()=>{
				instructionsText.text = text;
				instructionsText.DOFade(1f, 0.5f).SetDelay(2f);
			});
		}
	}

	public void ResetInstructionsText ()
	{
		instructionsText.text = string.Empty;
	}

	public void ShowAdText ()
	{
		adShowText.gameObject.SetActive (true);
	}

	public void HideAdText ()
	{
		adShowText.gameObject.SetActive (false);
	}

	public void ShowInstructionsText ()
	{
		instructionsText.gameObject.SetActive (true);
	}

	public void HideInstructionsText ()
	{
		// The object is deactivated only after the fade, and its alpha remains 0 for the next
		// ShowInstructionsText.
		instructionsText.DOFade(0f, 0.5f).OnComplete(() => 
		{
			instructionsText.gameObject.SetActive (false);
		});
	}

	public void ReduceHealth (int decValue)
	{
		healthSlider.DecrementSliderValue (decValue);
	}

	public void RefillHealth ()
	{
		healthSlider.Refill ();
	}

	public void RefillWater ()
	{
		waterSlider.Refill ();
	}

	public void RefillHunger ()
	{
		hungerSlider.Refill ();
	}
	
	public void RefillStamina ()
	{
		gameMenuStaminaSlider.fillAmount = 1f;
	}

	public void UpgradeStength ()
	{
		// The price is read before UpdateStrength runs, so the charge is the pre-upgrade price.
		// CanPurchase has already deducted it when the upgrade is applied.
		if (CanPurchase (Controller.GetStrengthUpgradePrice()))
		{
			Controller.UpdateStrength ();
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void UpgradeAttack ()
	{
		if (CanPurchase (Controller.GetAttackUpgradePrice()))
		{
			Controller.UpdateAttack ();
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void UpgradeStamina ()
	{
		if (CanPurchase (Controller.GetStaminaUpgradePrice()))
		{
			Controller.UpdateStamina ();
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void PurchaseInvicibility (bool isForced = false)
	{
		// isForced grants the item without charging and refreshes the in-game buttons instead of
		// the menu. Each purchase grants a fixed count: 1 invincibility, 2 ice balls, 3 fireballs
		// or 3 lightning bolts.
		if (isForced || CanPurchase (2000))
		{
			Controller.UpdateInvincibilites (1);
			if (isForced) UpdateGameUI();
			else UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void PurchaseIceBall(bool isForced = false)
    {
        if (isForced || CanPurchase (2000))
		{
			Controller.UpdateIceBalls (2);
			if (isForced) UpdateGameUI();
			else UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
    }
	
	public void PurchaseFireball(bool isForced = false)
    {
        if (isForced || CanPurchase (4000))
		{
			Controller.UpdateFireballs (3);
			if (isForced) UpdateGameUI();
			else UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
    }

	public void PurchaseLightening (bool isForced = false)
	{
		if (isForced || CanPurchase (2000))
		{
			Controller.UpdateLightenings (3);
			if (isForced) UpdateGameUI();
			else UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void MusicValueChanged ()
	{
		// The int cast truncates, so a slider at 0.999 shows "99 %". Music volume is applied live,
		// while the SFX slider only updates its label until PersistSoundValues saves both.
		float val = musicSlider.value * 100f;
		musicText.text = (int)val + " %";
		GameController.SharedController().soundManager.AdjustBackgroundVolume(musicSlider.value);
	}

	public void SFXValueChanged ()
	{
		float val = sfxSlider.value * 100f;
		sfxText.text = (int)val + " %";
	}

	public void PersistSoundValues ()
	{
		Controller.SetSFXValue (sfxSlider.value);
		Controller.SetMusicValue (musicSlider.value);
		GameController.SharedController().soundManager.ApplyVolume ();
	}

	public void HealPlayerHealth (float healVal)
	{
		healthSlider.IncrementCurrentHealth (healVal);
	}

	public void ShowDrinkButton (bool show)
	{
		if (drinkButton)
		{
			drinkButton.gameObject.SetActive (show);
			// Hiding the drink button also ends any drink in progress, so refilling cannot
			// continue without a visible button.
			if (!show)
			{
				DrinkButtonReleased ();
			}
		}
	}

	public void ShowEatButton (bool show)
	{
		if (eatButton)
		{
			// The bar is reset when the button appears, so a new eat always starts from empty.
			if(show)
			{
				eatProgressBar.fillAmount = 0f;
			}
			eatButton.gameObject.SetActive (show);
		}
	}
	
	// Button Events
	
	public void DrinkButtonPressed ()
	{
		isDrinkButtonPressed = true;
		
		GameController.SharedController().soundManager.PlayDrinkSound ();
		GameController.SharedController().player.StartDrink (false);
	}

	public void DrinkButtonReleased ()
	{
		isDrinkButtonPressed = false;
		// Null checks let this run when GameController or its player is absent.
		if(GameController.SharedController())
		{
            GameController.SharedController().soundManager.StopDrinkSound ();
			if(GameController.SharedController().player)
			{
			    GameController.SharedController().player.EndDrink ();
			}
		}
	}

	public void EatButtonPressed ()
	{
		GameController.SharedController().soundManager.PlayEatSound ();
		GameController.SharedController().player.Eat (true);
	}

	public void EatButtonReleased ()
	{
	}
	
	public void ShowGameOverItems ()
	{
		gameOverItems.SetActive (true);
		gameOverMessageText.gameObject.SetActive (true);
	}
	
	public void InvincibilityPressed ()
	{
		if (!GameController.SharedController().player.isInvincible) // If already activated, can be used again once run out
		{
			Controller.UpdateInvincibilites (-1);
			UpdateGameUI ();
			GameController.SharedController().player.ApplyInvincibility ();
		}
	}

	public void IceBallPressed ()
	{
		// The count is decremented before UpdateGameUI, so the button disappears as soon as the
		// last charge is spent.
		Controller.UpdateIceBalls (-1);
		UpdateGameUI ();
        GameController.SharedController().player.ThrowIceBall ();
    }

	public void FireballPressed ()
	{
		Controller.UpdateFireballs (-1);
		UpdateGameUI ();
        GameController.SharedController().player.ThrowFireball ();
    }
	
	public void LighteningPressed ()
	{
		Controller.UpdateLightenings(-1);
		UpdateGameUI();
		GameController.SharedController().player.ApplyThunderbolt ();
	}

	public void ShowRewardedVideo ()
	{
		if (AdManager.ShowRewardedVideo ())
		{
			// The completion callback is registered only after a video actually starts. On
			// platforms other than Android and iPhone the reward is granted immediately.
			AdManager.RegisterRewardVideoCompletion (RewardedVideoComplete);
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			{
				RewardedVideoComplete ();
			}
		}
		else
		{
			ShowVideoNotAvailablePopup ();
		}
	}

	public bool DepleteStaminaBar ()
	{
		// Drains at 0.15 per second, so a full bar lasts about 6.7 seconds. The return value
		// becomes false once the bar reaches 0.
		gameMenuStaminaSlider.fillAmount -= Time.deltaTime * 0.15f;
		
		if (gameMenuStaminaSlider.fillAmount <= 0f)
			return false;

		return true;
	}

	public void UpdateQuestTitle (string title)
	{
		ShowInstructionsText ();
		SetInstructionsText (title);	
	}

	public void ShowFamilyAskPopup (Action yesAction, Action noAction)
	{
		familyPopup.Init ("Do you want to be Friends with this Wolf?", yesAction, noAction);
	}

	public void DisableGameUI ()
	{
		gameUIObj.SetActive (false);
		mapUIObj.SetActive (false);
	}

	public void EnableGameUI ()
	{
		gameUIObj.SetActive (true);
		mapUIObj.SetActive (true);
	}

	public void DisableMenuUI ()
	{
		menuUIObj.SetActive (false);
	}

	public void EnableMenuUI ()
	{
		menuUIObj.SetActive (true);
	}

	public void EnableCallButton ()
	{
		callButton.gameObject.SetActive (true);
	}

	public void DisableCallButton ()
	{
		callButton.gameObject.SetActive (false);
	}

	public void DisableGameQuitButton ()
	{
		gameQuitButton.gameObject.SetActive (false);
	}

	public void DepleteHunger ()
	{
		// Halves the current value each call, so 0.6 becomes 0.3 and repeated calls approach but
		// never reach zero.
		hungerSlider.DecrementSliderValue(hungerSlider.CurrentValue / 2f);
	}

	public void DepleteWater ()
	{
		waterSlider.DecrementSliderValue(waterSlider.CurrentValue / 2f);
	}

	// Multiplayer

	public void SetupScoreText ()
	{
		// The score display is hidden in offline mode; otherwise it starts at "Score: 0".
		if (Controller.gameModeType == GameModeType.kOffline)
		{
			scoreText.gameObject.SetActive (false);
			return;
		}

		scoreText.text = "Score: " + 0;
		scoreText.gameObject.SetActive (true);
	}

	public void UpdateScore (int score)
	{
		scoreText.text = "Score: " + score;
	}
}

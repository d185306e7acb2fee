/*
 * Runs one gameplay scene: it keeps a static shared instance, turns joystick events into scaled
 * movement through onMove, and tracks a game state that decides when input is accepted and lets
 * the end-of-game sequence run once. Currency gains go through UpdateData, which refreshes the UI
 * and announces level-ups; in battle mode it also counts rewards until the third one ends the
 * battle. Messages blink through Invoke timers and coroutines that count down a fixed number of
 * show and hide steps, and ShowLabel is stopped by name before a new chain starts. In-app purchase
 * callbacks are subscribed only while the component is enabled, and CheckForReward grants what was
 * bought or restored. InitializePlayer or InitializeItems must run before play so that the player,
 * camera, minimap and listeners point at the live player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public delegate void MateDelegate();
    public event MateDelegate MateKilled;

    /// <summary>
    /// Invoked once InitializeItems has linked the new player; cleared in OnDestroy so listeners
    /// are not kept by a destroyed controller.
    /// </summary>
    public Action onInitPlayer;
    /// <summary>
    /// Receives joystick input already scaled by joystickMultiplier; Vector2.zero is sent when the
    /// stick is released.
    /// </summary>
    public Action<Vector2> onMove;
    /// <summary>
    /// Per-axis scale for raw stick values: with the default, a stick value of (0.5, 0.5) becomes
    /// (20, 6).
    /// </summary>
    public Vector2 joystickMultiplier = new Vector2(40f, 12f);
    public float gameOverNormalYPos = 60f;
    public float gameOverSpecialYPos = 140f;

    /// <summary>
    /// Holds the first controller to run Awake; a later instance does not replace it.
    /// </summary>
    static GameController sharedInstance;

    /// <summary>
    /// Found in the scene by InitializeItems instead of being set in the Inspector.
    /// </summary>
    [HideInInspector]
    public EffectsHandler effectsHandler;

    /// <summary>
    /// Replaced by the given player in InitializeItems; anything reading it earlier gets the
    /// Inspector value.
    /// </summary>
    public KTPlayer player;
    public EnemyGenerator enemyGenerator;
    public SoundManager soundManager;
    public UIController uiController;
    public TutorialController tutorialController;
    public AmbushController amubshController;
    public FamilyController familyController;
    public ScoringController scoringController;
    public PlayerSpawnPoint[] spawnPoints;
    public PlayerSpawnPoint[] nearerSpawnPoints;
    public Camera cutSceneCamera;
    public UIJoystick joystick;
    public float mateAttackTimeInSeconds;
    public Light shadowsLight;
    public GameObject miniMap;
    public GameObject fullMiniMap;


    public Transform menuUITransform;
    public Transform miniMapUITransform;
    public Transform gameUITransform;
    public Transform gameOverUITransform;

    public bl_MiniMap smallMiniMap;
    public BackAndForth arrow;
    public FadeInFadeOut fadeInfadeOut;
    /// <summary>
    /// These buttons move 113 units up in UpdateGameOverUI when the remove-ads button is hidden.
    /// </summary>
    public RectTransform removeAdsButtonRectTransform;
    public RectTransform restartButtonRectTransform;
    public RectTransform moreGamesButtonRectTransform;
    public RectTransform resetBossesRectTransform;

    public GameObject defaultUI;

    /// <summary>
    /// True from joystick start to joystick end while input is accepted; exposed through
    /// UsingControls.
    /// </summary>
    private bool isUsingControls;
    private bool mateAttackEnabled;
    private bool canAttackMate;
    private bool isShowingMap;
    /// <summary>
    /// Currency earned in this scene only, shown in the gameplay UI; the persistent balance is
    /// changed through Controller.
    /// </summary>
    private int collectedCurrency;
    /// <summary>
    /// Counts positive currency gains in battle mode; the third one ends the battle as won.
    /// </summary>
    private int battleWonCount;
    /// <summary>
    /// Read once in Start and paid out for a three-star adventure finish.
    /// </summary>
    private int adventuresCompleteBonus;
    /// <summary>
    /// Remaining 0.25 s blink steps for the achievement and help labels; each step decrements its
    /// count.
    /// </summary>
    private int achLabelShowCount;
    private int helpLabelShowCount;
    private int adShowCounter;
    /// <summary>
    /// Last player level seen, so UpdateData can detect a level-up by comparison.
    /// </summary>
    private int prevLevel;

    /// <summary>
    /// NotStarted makes HasGameStarted false, only Started allows CanInteract, and Ended makes
    /// ShowGameOverItems run once.
    /// </summary>
    private Constants.GameState state;

    public GameObject menuUI;
    public GameObject gameUI;
    public CharacterEditor characterEditor;

    public Toggle mapToggle;

    /// <summary>
    /// Latches SliderEmpty so the death sequence runs only once per scene.
    /// </summary>
    private bool isSliderEmptyCalled;

    public GameObject magicItemsParent;

    /// <summary>
    /// Set by whichever online result, win or loss, is reported first, so only one result is ever
    /// shown.
    /// </summary>
    private bool isOnlineGameDecisionTaken;

    /// <summary>
    /// Set true at the end of player wiring in InitializeItems.
    /// </summary>
    [HideInInspector]
    public bool isGameStarted;

    public SurpriseObjectController surpriseObjectController;

    public CharacterEditor CharacterEditor
    {
        get { return characterEditor; }
    }

    public bool UsingControls
    {
        get { return isUsingControls; }
    }

    /// <summary>
    /// Registers the shared instance and the joystick handlers in Awake, so other components can
    /// already reach them in their own Start.
    /// </summary>
    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }

        joystick.OnJoystickStart += On_JoystickMoveStart;
        joystick.OnJoystickMove += On_JoystickMove;
        joystick.OnJoystickEnd += On_JoystickMoveEnd;
    }

    // Use this for initialization
    void Start()
    {
        // Frees assets left over from the previous scene before the gameplay scene sets itself up.
        Resources.UnloadUnusedAssets();

        Controller.Init();
        // Reapplies the saved quality level, then ChangeQuality sets the shadow light to match it.
        Controller.SetQuality(Controller.GetQuality());
        ChangeQuality(true);

        isUsingControls = false;

        int level = Controller.GetLevel();
        if (level > 30)
        {
            level = 30;
        }

        collectedCurrency = 0;
        battleWonCount = 0;
        // The bonus stays fixed for this scene, taken from the current adventures data.
        adventuresCompleteBonus = Controller.GetAdventuresData().BonusValue();
        achLabelShowCount = 0;
        helpLabelShowCount = 0;

        int playerLevel = Controller.GetLevel();

        uiController.UpdateGameplayLevel();
        // Seeding prevLevel with the current level lets UpdateData(0) refresh the UI without
        // announcing a level-up.
        prevLevel = playerLevel;
        UpdateData(0);
        // NotStarted blocks joystick input until PauseGame, HideMessagePanel or
        // AdventuresPlayClicked changes the state.
        state = Constants.GameState.kGameStateNotStarted;

        StartCoroutine(HideLoadingPanel());

        // Registration happens before any player exists, so the camera is hooked in when
        // onInitPlayer fires.
        Camera.main.GetComponent<KTCamera>().RegisterForPlayerInitEvent();
        // Half a second later the game pauses, but only if the menu is still visible; pausing also
        // takes the state out of NotStarted.
        Invoke("PauseGameAfterDelay", 0.5f);
    }

    private void OnEnable()
    {
        if (KTInApp.SharedController())
        {
            // The ids and names arrays are parallel: the name at each index labels the id at the
            // same index.
            string[] ids = new string[] { "com.wolf.world.multiplayer.2.removeads", 
				"com.wolf.world.multiplayer.2.adventurepoints30000", 
				"com.wolf.world.multiplayer.2.adventurepoints99000" };
            string[] names = new string[] { "Remove Ads", "30000 Adventure Points", "99000 Adventure Points" };

            KTInApp.SharedController().InitializeInApps(ids, names, false, true);
            // These four handlers are removed again in OnDisable, so purchase results reach only
            // an enabled controller.
            KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
            KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
            KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
            KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
        }
    }

    private void OnDisable()
    {
        if (KTInApp.SharedController())
        {
            KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
            KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
            KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
            KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;
        }
    }

    private void OnDestroy()
    {
        // Unhooks the joystick, drops onInitPlayer listeners and cancels pending Invoke calls, so
        // no timed UI step runs after destruction.
        joystick.OnJoystickStart -= On_JoystickMoveStart;
        joystick.OnJoystickMove -= On_JoystickMove;
        joystick.OnJoystickEnd -= On_JoystickMoveEnd;

        onInitPlayer = null;
        CancelInvoke();

        if (sharedInstance == this)
        {
            Destroy(sharedInstance);
        }
    }

    private void PurchaseSuccessful(string productId)
    {
        print("purchase success of " + productId);
        CheckForReward(productId);
    }

    private void PurchaseFailed(string error)
    {
        print("purchase failed with error " + error);
    }

    private void RestoreFailed(string error)
    {
        print("restore failed with error " + error);
    }

    private void RestoreSuccessful(string productId)
    {
        print("restore success of " + productId);
        CheckForReward(productId);
    }

    /// <summary>
    /// Shared by purchase and restore: the product id either grants remove-ads or adds 30000 or
    /// 99000 currency; any other id does nothing.
    /// </summary>
    private void CheckForReward(string productId)
    {
        if (productId.Equals("com.wolf.world.multiplayer.2.removeads"))
        {
            Controller.isProVersion = true;
            Controller.PurchaseRemoveAds();

            // If the game-over panel is already open, its layout is rerun so the remove-ads button
            // goes away at once.
            if (uiController.gameOverItems.activeSelf)
            {
                UpdateGameOverUI();
            }
        }
        else if (productId.Equals("com.wolf.world.multiplayer.2.adventurepoints30000"))
        {
            Controller.UpdateCurrency(30000);
            uiController.UpdateMenuUI();
            // UpdateData(0) adds nothing to this run's total but refreshes the currency and level
            // text.
            UpdateData(0);
        }
        else if (productId.Equals("com.wolf.world.multiplayer.2.adventurepoints99000"))
        {
            Controller.UpdateCurrency(99000);
            uiController.UpdateMenuUI();
            UpdateData(0);
        }
    }

    private void PauseGameAfterDelay()
    {
        if (menuUITransform.gameObject.activeSelf)
        {
            PauseGame(true);
        }
    }

    //Wait for a while to hide the mission panel
    IEnumerator HideLoadingPanel()
    {
        // After one second, modes other than adventures start the 4.5 s countdown to Started, and
        // battles also play a start sound; adventures wait for AdventuresPlayClicked instead.
        yield return new WaitForSeconds(1);

        if (Controller.GetGameType() != Constants.GameType.kGameTypeAdventures)
        {
            StartCoroutine(HideMessagePanel());

            if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
            {
                soundManager.PlayBattleStartSound();
            }
        }

        miniMap.SetActive(true);

        // Replaces any earlier constraints with a rotation-only lock, which leaves position free.
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        StartCoroutine(EnableComps());
        StartCoroutine(player.SetupStartingSound());
    }

    IEnumerator EnableComps()
    {
        yield return new WaitForSeconds(0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        CheckKeyboardControls();

        // Escape, which is the back button on Android, quits the application outright.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    //Called when slider becomes empty
    public void SliderEmpty()
    {
        // Kills the player, then shows the online loss, or offline the game-over items and an
        // interstitial ad two seconds later.
        if (!isSliderEmptyCalled)
        {
            isSliderEmptyCalled = true;

            // -1 is passed when no online attacker id applies.
            int attackerViewID = -1;
            if (Controller.gameModeType == GameModeType.kOnline)
            {
                attackerViewID = PhotonMatchMaker.localPlayerAttackerId;
            }

            player.Die(attackerViewID);

            uiController.DisableGameQuitButton();
            if (Controller.gameModeType == GameModeType.kOnline)
            {
                ShowOnlineGameLost();
            }
            else
            {
                Invoke("ShowGameOverItemsAndAd", 2f);
            }
        }
    }

    void ShowGameOverItemsAndAd()
    {
        ShowGameOverItems();
        AdManager.ShowInterstial(false);
    }

    public void SliderLessThan20(string text)
    {
        // Each HideLowEnergyLabel call decrements the count once, so 6 gives six flashes of 0.5 s
        // shown and 0.5 s hidden, ending hidden after about 5.5 s.
        soundManager.PlayLowEnergySound();
        lowEnergyShowCount = 6;
        uiController.SetMessageText(text);
        ShowLowEnergyLabel();
    }

    void HideMessageLabel()
    {
        uiController.HideMessageText();

        // Also turns off the guiding arrow if its BackAndForth component is enabled.
        if (arrow.enabled == true)
        {
            arrow.gameObject.SetActive(false);
            arrow.enabled = false;
        }
    }

    void HideAdText()
    {
        uiController.HideAdText();
    }

    int lowEnergyShowCount;

    void ShowLowEnergyLabel()
    {
        uiController.ShowMessageText();
        Invoke("HideLowEnergyLabel", 0.5f);
    }

    void HideLowEnergyLabel()
    {
        lowEnergyShowCount--;

        uiController.HideMessageText();

        if (lowEnergyShowCount > 0)
        {
            Invoke("ShowLowEnergyLabel", 0.5f);
        }
    }

    void BattleWon()
    {
        ShowGameOverItems();
    }

    void ShowGameOverItems(int stars = -1)
    {
        // The Ended state stops repeats. In adventures, only stars equal to 3 pays the bonus,
        // unlocks the next adventure and records three stars; the default -1 awards nothing. Other
        // modes lay out the game-over buttons instead.
        if (state != Constants.GameState.kGameStateEnded)
        {
            state = Constants.GameState.kGameStateEnded;
            enemyGenerator.StopGeneration();

            if (Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
            {
                if (stars == 3)
                {
                    UpdateData(adventuresCompleteBonus);
                    // UpdateData adds the bonus to this run's shown total, while
                    // Controller.UpdateCurrency adds it to the Controller balance.
                    Controller.UpdateCurrency(adventuresCompleteBonus);
                    Controller.UnlockAdventure(Controller.adventureNumber + 1);
                    Controller.SetAventureStars(Controller.adventureNumber, 3);
                    player.BecomeIdle(true);
                }
            }
            else
            {
                UpdateGameOverUI();
            }

            // Pending low-energy blinks are cancelled so they cannot show the message again over
            // the game-over panel.
            CancelInvoke("ShowLowEnergyLabel");
            CancelInvoke("HideLowEnergyLabel");

            uiController.HideMessageText();

            uiController.ShowGameOverItems();

            soundManager.PlayGameOverSound();
        }
    }

    private void UpdateGameOverUI()
    {
        // When remove-ads is owned, or on Android, the remove-ads button is hidden and the other
        // three buttons move up 113 units into its space; for example, a restart button at y =
        // -200 ends at -87.
        if (Controller.IsRemoveAdsPurchased() || Application.platform == RuntimePlatform.Android)
        {
            removeAdsButtonRectTransform.gameObject.SetActive(false);

            moreGamesButtonRectTransform.anchoredPosition = new Vector2(moreGamesButtonRectTransform.anchoredPosition.x, moreGamesButtonRectTransform.anchoredPosition.y + 113);
            restartButtonRectTransform.anchoredPosition = new Vector2(restartButtonRectTransform.anchoredPosition.x, restartButtonRectTransform.anchoredPosition.y + 113);
            resetBossesRectTransform.anchoredPosition = new Vector2(resetBossesRectTransform.anchoredPosition.x, resetBossesRectTransform.anchoredPosition.y + 113);
        }

        // Reset-bosses is shown only when every boss, super boss and enemy clan has been defeated.
        bool activeState = Controller.AreAllBossesDefeated() && Controller.AreAllSuperBossesDefeated() && Controller.AreAllEnemyClansDefeated();
        resetBossesRectTransform.gameObject.SetActive(activeState);
    }

    void LoadLevel(string levelName)
    {
        // LoadScene unloads this scene, so this controller's OnDestroy runs and cancels any
        // pending Invoke calls.
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(levelName);
    }

    IEnumerator HideMessagePanel()
    {
        // After 4.5 s the state becomes Started, which turns on joystick input for modes other
        // than adventures.
        yield return new WaitForSeconds(4.5f);
        state = Constants.GameState.kGameStateStarted;
    }

    void HideInstructionsMessage()
    {
        uiController.HideInstructionsText();
    }

    public bool CanInteract
    {
        get
        {
            // Only Started allows interaction; Paused, NotStarted and Ended all block it.
            if (state == Constants.GameState.kGameStateStarted)
            {
                return true;
            }

            return false;
        }
    }

    void On_JoystickMoveStart(Vector2 moveValue)
    {
        // CanInteract already implies HasGameStarted, so in effect the input is passed on only
        // while the state is Started.
        if (CanInteract && HasGameStarted)
        {
            if (onMove != null)
            {
                onMove(new Vector2(moveValue.x * joystickMultiplier.x, moveValue.y * joystickMultiplier.y));
            }

            isUsingControls = true;
        }
    }

    void On_JoystickMove(Vector2 moveValue)
    {
        if (CanInteract && HasGameStarted)
        {
            if (onMove != null)
            {
                onMove(new Vector2(moveValue.x * joystickMultiplier.x, moveValue.y * joystickMultiplier.y));
            }
        }
    }

    void On_JoystickMoveEnd(Vector2 moveValue)
    {
        // A release while the state is not Started is ignored too, so isUsingControls and the last
        // onMove value stay as they were.
        if (CanInteract && HasGameStarted)
        {
            if (onMove != null)
            {
                onMove(Vector2.zero);
            }

            isUsingControls = false;
        }
    }

    void CheckKeyboardControls()
    {
    }

    public static GameController SharedController()
    {
        return sharedInstance;
    }

    public void UpdateData(int val, Constants.EnemyType type = Constants.EnemyType.kEnemyNone, Constants.ExtraType extra = Constants.ExtraType.kExtraNone)
    {
        // For example, if prevLevel is 4 and Controller.GetLevel returns 5, the level-up sound
        // plays, "Level Up" blinks for five steps and 5 is stored.
        collectedCurrency += val;

        uiController.UpdateGameplayCurrencyText(collectedCurrency);

        int level = Controller.GetLevel();
        uiController.UpdateGameplayLevel();

        if (level > prevLevel)
        {
            prevLevel = level;

            soundManager.PlayLevelUpSound();

            ShowAchNotification("Level Up", 5);
        }

        // In battles, every positive val counts toward battleWonCount, while a val of 0 only
        // refreshes the display.
        if (val > 0 && Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
        {
            UpdateBattleWonCount();
        }
    }

    public void ReduceEnemies(Enemy enemy)
    {
        enemyGenerator.ReduceEnemies(enemy);
    }

    public void PauseGame(bool isPaused)
    {

        // A timeScale of 0 halts Invoke timers and WaitForSeconds coroutines; unpausing always
        // sets Started, even from NotStarted or Ended.
        if (isPaused)
        {
            state = Constants.GameState.kGameStatePaused;
            Time.timeScale = 0.0f;
        }
        else
        {
            state = Constants.GameState.kGameStateStarted;
            Time.timeScale = 1.0f;
        }
    }

    public void HomePressed()
    {
        LoadLevel("MenuScene");
    }

    public void RestartPressed()
    {
        // timeScale is global and survives scene loads, so it is reset before reloading in case
        // the game was paused.
        Time.timeScale = 1.0f;
        LoadLevel(SceneManager.GetActiveScene().name);
    }

    public void HealPlayer(float healVal)
    {
        uiController.HealPlayerHealth(healVal);
    }

    void UpdateBattleWonCount()
    {
        battleWonCount++;

        // Only the exact value 3 triggers BattleWon; later counts go past 3 without triggering it
        // again.
        if (battleWonCount == 3)
        {
            BattleWon();
        }
    }

    public void AdventuresPlayClicked()
    {
        // The first press starts the adventure. Once the game has started, including while paused,
        // a press moves to the next adventure, capped at maxAdventures, and reloads the scene.
        if (!HasGameStarted)
        {
            state = Constants.GameState.kGameStateStarted;
        }
        else
        {
            if (Controller.adventureNumber < Controller.maxAdventures)
            {
                Controller.adventureNumber++;
            }
            RestartPressed();
        }
    }

    public void CallEnemyGenerator()
    {
        enemyGenerator.Init();
    }

    public void UpgradesPressed()
    {
        // The flag is set before the menu scene loads, so it is already in place when that scene
        // starts.
        Controller.shouldSwitchToUpgrades = true;
        HomePressed();
    }

    public void AskForHelp()
    {
        // This local state shadows the game-state field. The label shows only if the player is
        // alive and the result is not kHelpNoEnemy: kHelpOn gives "Help is on the Way" and any
        // other result the no-soldiers text.
        Constants.HelpState state = player.CallFamilyMembers();
        if (player.State != Constants.PlayerState.kPlayerDead && state != Constants.HelpState.kHelpNoEnemy)
        {
            string text = "You don't have any Soliders yet";

            if (state == Constants.HelpState.kHelpOn)
            {
                text = "Help is on the Way";
            }


            soundManager.PlayCallSound();
            uiController.SetHelpText(text);
            uiController.ShowHelpText();
            // Restarting the 2 s timer stops an earlier call from hiding the label too soon when
            // help is asked for again.
            CancelInvoke("RemoveHelpLabel");
            Invoke("RemoveHelpLabel", 2f);
            player.Howl(true);
        }
    }

    void RemoveHelpLabel()
    {
        CancelInvoke("RemoveHelpLabel");
        uiController.HideHelpText();
    }

    public void ShowFamilyAlert()
    {
        ShowAchNotification("You found a\nfamily member!!", 5);
    }

    public void ShowBossAlert()
    {
        soundManager.PlayBossSound();
        ShowAchNotification("Boss Defeated", 5);
    }

    public void ShowSuperBossAlert()
    {
        soundManager.PlayBossSound();
        ShowAchNotification("Super Boss Defeated", 5);
    }

    public void ShowEnemyClanAlert()
    {
        soundManager.PlayBossSound();
        ShowAchNotification("Enemy Clan Defeated", 5);
    }

    public void ShowGameWonAlert()
    {
        // Shows the win message after one second; its 40 blink steps keep it flashing for about
        // ten seconds.
        Invoke("ShowGameWon", 1);
    }

    void ShowGameWon()
    {
        soundManager.PlayGameWonSound();
        ShowAchNotification("You Won The Game!!!!", 40);
    }

    IEnumerator ShowLabel(bool show)
    {
        // Each 0.25 s step shows or hides the label, decrements the count and restarts with the
        // opposite flag. For example, a count of 5 from shown gives hide, show, hide, show, hide,
        // ending hidden after 1.25 s.
        yield return new WaitForSeconds(0.25f);
        if (show)
        {
            uiController.ShowMessageText();
        }
        else
        {
            uiController.HideMessageText();
        }

        achLabelShowCount--;

        if (achLabelShowCount <= 0)
        {
            achLabelShowCount = 0;
            uiController.HideMessageText();
        }
        else
        {
            CallLabelAgain(!show);
        }
    }

    void CallLabelAgain(bool show)
    {
        // Started by name so that StopCoroutine("ShowLabel") in ShowAchNotification and
        // ShowMessage can stop the chain.
        StartCoroutine("ShowLabel", show);
    }

    IEnumerator ShowHelpLabel(bool show)
    {
        yield return new WaitForSeconds(0.25f);
        if (show)
        {
            uiController.ShowHelpText();
        }
        else
        {
            uiController.HideHelpText();
        }

        helpLabelShowCount--;

        if (helpLabelShowCount <= 0)
        {
            helpLabelShowCount = 0;
            uiController.HideHelpText();
        }
        else
        {
            CallHelpLabelAgain(!show);
        }
    }

    void CallHelpLabelAgain(bool show)
    {
        // Started by reference rather than by name, so the name-based StopCoroutine calls in this
        // class do not affect help blinking.
        StartCoroutine(ShowHelpLabel(show));
    }

    public void ShowAchNotification(string text, int val = 5)
    {
        // Stops any running blink chain first, then shows the text at once and starts the chain
        // with a hide step; val is the number of 0.25 s steps.
        StopCoroutine("ShowLabel");

        achLabelShowCount = val;
        uiController.SetMessageText(text);
        uiController.ShowMessageText();

        StartCoroutine("ShowLabel", false);
    }

    public void ShowTaskComplete()
    {
        ShowAchNotification("Task Complete", 8);
    }

    /// <summary>
    /// Coroutines for callers to start; the achievement version uses 16 steps, about four seconds
    /// of blinking.
    /// </summary>
    public IEnumerator ShowMessageAfterDelay(string msg, float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowMessage(msg);
    }

    public IEnumerator ShowAchNotificationAfterDelay(string msg, float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowAchNotification(msg, 16);
    }

    void ShowTaskNotification(string text, int val = 5)
    {
        helpLabelShowCount = val;
        uiController.SetHelpText(text);
        uiController.ShowHelpText();

        StartCoroutine(ShowHelpLabel(false));
    }

    void CheckForMateAttack()
    {
        canAttackMate = true;
    }

    public void RefillEnergy()
    {
        uiController.RefillHealth();
        soundManager.PlayHealthRechargeSound();
    }

    public void ResetJoystick()
    {
    }

    public void ShowTaskText(string text)
    {
        ShowTaskNotification(text);
    }

    public void ShowMateAttackText()
    {
        ShowAchNotification("Your Mate Is Under Attack\nreturn home");
    }

    public void ShowMessage(string text, float delay = 3)
    {
        // Stops the blink chain and any pending hide so an earlier timer cannot cut this message
        // short; it hides after delay seconds of scaled time.
        StopCoroutine("ShowLabel");
        CancelInvoke("HideMessageLabel");

        uiController.SetMessageText(text);
        uiController.ShowMessageText();
        Invoke("HideMessageLabel", delay);
    }

    public void StopSaveTimer()
    {
    }

    public void MenuPressed()
    {
        player.StopRunningSound();
        menuUI.SetActive(true);
        gameUI.SetActive(false);

        // Opens the menu over the game and pauses it; if the map was showing, the full map is
        // reactivated with the menu.
        PauseGame(true);

        if (ShowingMap)
        {
            fullMiniMap.SetActive(true);
        }
    }

    public void MapPressed()
    {
        // Online games are not paused, so time keeps running while the map menu is open.
        if(Controller.gameModeType == GameModeType.kOffline)
        PauseGame(true);

        player.StopRunningSound();
        menuUI.SetActive(true);
        gameUI.SetActive(false);

        if (ShowingMap)
        {
            fullMiniMap.SetActive(true);
        }

        mapToggle.isOn = true;
    }

    public void RefillEverything()
    {
        RefillEnergy();
        uiController.RefillWater();
        uiController.RefillStamina();
    }

    public void RefillWater()
    {
        uiController.RefillWater();
    }

    public void ShowTipText(string text, float delay = 5)
    {
        // Unlike ShowMessage, earlier hide timers and the blink chain are not cancelled, so a
        // pending HideMessageLabel can hide the tip sooner.
        uiController.SetMessageText(text);
        uiController.ShowMessageText();
        Invoke("HideMessageLabel", delay);
    }



    public bool HasGameStarted
    {
        get
        {
            // True for every state except NotStarted, including Paused and Ended.
            if (state == Constants.GameState.kGameStateNotStarted)
                return false;
            return true;
        }
    }

    public void ChangeQuality(bool reScaleUI)
    {
        // Soft shadows are used only at high quality off Android; on Android there are never any
        // shadows.
        if (Controller.GetQuality() != Constants.Quality.kQualityHigh || Application.platform == RuntimePlatform.Android)
        {
            shadowsLight.shadows = LightShadows.None;
        }
        else
        {
            shadowsLight.shadows = LightShadows.Soft;
        }

        if (Application.platform == RuntimePlatform.Android && reScaleUI)
        {
            float scale = 1;
            switch (Controller.GetQuality())
            {
                case Constants.Quality.kQualityHigh:
                    scale = 1;
                    break;
                case Constants.Quality.kQualityMedium:
                    scale = 0.75f;
                    break;
                case Constants.Quality.kQualityLow:
                    scale = 0.5f;
                    break;
            }
        }
    }

    public void ShowEditScreen()
    {
        defaultUI.SetActive(false);
        miniMap.SetActive(false);
    }

    public void HideEditScreen()
    {
        defaultUI.SetActive(true);
        miniMap.SetActive(true);
        if (player)
        {
            // Reapplies the texture at index 0 to the player after leaving the editor.
            player.UpdateMaterial(Controller.GetTextureIndex(0));
        }
    }

    public void StartFly()
    {
        player.StartHighFly();
    }

    public void EndFly()
    {
        player.EndHighFly();
    }

    public void StopJoystickMovement()
    {
        joystick.OnEndDrag(null);
    }

    void ShowStartingMessage()
    {
        // Counts offline game starts in KTPlayerPrefs; the tip shows on the first five starts
        // only, so the sixth start stores 6 and shows nothing.
        int count = KTPlayerPrefs.GetInt("OfflineGameStart");
        count++;
        KTPlayerPrefs.SetInt("OfflineGameStart", count);
        if (count <= 5)
        {
            ShowAchNotification("Build your Magic and Skills in the Offline Map", 20);
        }
    }

    public void InitializePlayer()
    {
        // Clones the Player resource at the prefab's own position, strips the Photon networking
        // parts and the network energy bar, then hands the clone to InitializeItems.
        KTPlayer playerPrefab = (KTPlayer)Resources.Load("Player", typeof(KTPlayer));
        KTPlayer playerClone = Instantiate(playerPrefab);
        playerClone.transform.position = playerPrefab.transform.position;
        playerClone.transform.localScale = Vector3.one;

        Destroy(playerClone.gameObject.GetComponent<PhotonView>());
        Destroy(playerClone.gameObject.GetComponent<NetworkCharacter>());
        Destroy(playerClone.gameObject.GetComponent<NetworkHealth>().energyBar.transform.gameObject);
        Destroy(playerClone.gameObject.GetComponent<NetworkHealth>());

        if (magicItemsParent)
            magicItemsParent.SetActive(true);

        uiController.InitializeHealth(Controller.GetStrength());

        InitializeItems(playerClone);

        ShowStartingMessage();
    }

    public void InitializeItems(KTPlayer player)
    {
        // Points this controller, the camera follow, the minimap and the effects handler at the
        // given player.
        this.player = player;
        player.spawnPoints = spawnPoints;

        if (FindObjectOfType<SmoothFollow>())
        {
            FindObjectOfType<SmoothFollow>().target = player.transform;
            FindObjectOfType<SmoothFollow>().lookAtTransform = player.transform;
        }

        if (FindObjectOfType<bl_MiniMap>())
        {
            FindObjectOfType<bl_MiniMap>().m_Target = player.gameObject;
        }

        effectsHandler = FindObjectOfType<EffectsHandler>();
        // The camera's AudioListener is turned off and the camera is parented to the player;
        // GoBackToMainMenu undoes both.
        Camera.main.GetComponent<AudioListener>().enabled = false;
        Camera.main.transform.SetParent(player.transform);

        // onInitPlayer fires only after these links exist; background sound and isGameStarted
        // follow it.
        if (onInitPlayer != null)
        {
            onInitPlayer();
        }

        soundManager.PlayGameBackgroundSound();
        isGameStarted = true;

        if (surpriseObjectController)
        {
            surpriseObjectController.Init();
        }

        uiController.SetupScoreText();
    }

    public void StartOnlineGame()
    {
        // Swaps the menu for the game UI and unpauses, which also sets Started and allows joystick
        // input.
        uiController.EnableGameUI();
        uiController.DisableMenuUI();
        uiController.PersistSoundValues();

        uiController.UpdateGameUI();
        PauseGame(false);
    }

    public void ShowOnlineGameWon()
    {
        // Only the first online result takes effect; a win also counts a victory, and either
        // result leaves after six seconds.
        if (!isOnlineGameDecisionTaken)
        {
            isOnlineGameDecisionTaken = true;
            ShowAchNotification("You are the Last Survivor! You won the Game!", 20);
            soundManager.PlayMultiplayerGameOverSound(true);
            uiController.DisableGameQuitButton();

            Invoke("GoBackToMainMenu", 6);
            scoringController.IncreaseVictories();
        }
    }

    private void ShowOnlineGameLost()
    {
        if (!isOnlineGameDecisionTaken)
        {
            isOnlineGameDecisionTaken = true;

            ShowAchNotification("You Died! You lost the Game!", 20);
            soundManager.PlayMultiplayerGameOverSound(false);
            uiController.DisableGameQuitButton();

            Invoke("GoBackToMainMenu", 6);
        }
    }

    void GoBackToMainMenu()
    {
        // Reparents the camera to this controller's parent and re-enables its listener before
        // leaving the Photon room, then reloads the active scene through RestartPressed.
        Camera.main.transform.SetParent(transform.parent);

        if (Camera.main.GetComponent<AudioListener>())
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }

        PhotonMatchMaker.SharedInstance().LeaveRoom();
        RestartPressed();
        AdManager.ShowInterstial(false);
    }

    public bool CanAttackMate
    {
        get
        {
            return canAttackMate;
        }
        set
        {
            canAttackMate = value;
        }
    }

    public bool ShowingMap
    {
        // Read by MenuPressed and MapPressed to decide whether the full map reopens with the menu.
        get
        {
            return isShowingMap;
        }
        set
        {
            isShowingMap = value;
        }
    }

    public Constants.GameState GameState
    {
        get
        {
            return state;
        }
    }
}

/*
 * Keeps the game's saved progress and settings behind static get and set methods over
 * KTPlayerPrefs, plus a few session-only flags held in memory. Most flags are stored as an int
 * under a key built from a constant and an item number, where zero means not yet and any nonzero
 * value means done, so an unset key reads as locked. Counters and cycling indices read the stored
 * value, advance it and write it back in one call. Init must run once at startup to start
 * analytics, set ad flags and, on the first run, seed stats, upgrade prices and volumes. Boss,
 * clan and family changes feed a win check that can show alerts through GameController.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using System.Text;
using System.Reflection;

/// <summary>
/// Static so any scene can call it with no setup beyond Init; it also holds the GetCopyOf extension
/// method for Component.
/// </summary>
public static class Controller
{
	/// <summary>
	/// Public identifiers for the app and its in-app purchase products; nothing in this class reads
	/// them.
	/// </summary>
	public const string appleBundleId="com.wolf.world.multiplayer.2";
	public const string removeAdsInApp="com.wolf.world.multiplayer.2.removeads";
	public const string adventurePoints30000InApp="com.wolf.world.multiplayer.2.adventurepoints30000";
	public const string adventurePoints99000InApp="com.wolf.world.multiplayer.2.adventurepoints99000";
	public const string facebookPageURL="https://www.facebook.com/examplegamestudio/";

	/// <summary>
	/// Set by Init: false on Android, and on iPhone true only when the remove-ads purchase is
	/// already stored. On other platforms it keeps its current value.
	/// </summary>
	public static bool isProVersion;

	public const int battleEnemyCount=3;

	public const bool isAmazon=false;

	public const string googlePackageName="com.wolf.world.multiplayer";
	public const string amazonPackageName="com.wolf.world.multiplayer.amazon";

	public const string appleId="YOUR_APPLE_APP_ID";

	/// <summary>
	/// Passed to KTFlurry.StartSession in Init; private, so only Init uses them.
	/// </summary>
	private const string flurryiOSId="YOUR_FLURRY_IOS_API_KEY";
	private const string flurryAndroidId="YOUR_FLURRY_ANDROID_API_KEY";

	public const string mainCharacter="Wolf";

	public const string shareMsg="Come check out Wolf World Multiplayer. Complete the quests, Defeat Bosses and Super Bosses. Bears, Stags, Cougars. Huge Open World. Free Free Free!! ";

	/// <summary>
	/// Total earned currency per level. GetLevel divides total currency by this, so a total of 2500
	/// gives level 3.
	/// </summary>
	public const int levelIncrementScore=1000;
	/// <summary>
	/// Prices of the single-use powers. This class only stores how many of each the player owns,
	/// not what they cost.
	/// </summary>
	public const int invincibilityPrice=2000;
	public const int lighteningBoltPrice=2000;
	public const int iceBallPrice=2000;
	public const int fireballPrice=4000;

	/// <summary>
	/// Held in memory only; nothing in this class reads or writes it, so it resets on each launch.
	/// </summary>
	public static int adventureNumber;
	//Egg
	public const int egg1HatchTimeInMinutes=6;
	/// <summary>
	/// Hatch delays for egg numbers 1 to 4. SetEggHatchTime picks one and converts it to seconds.
	/// </summary>
	public const int egg2HatchTimeInMinutes=45;
	public const int egg3HatchTimeInMinutes=30;
	public const int egg4HatchTimeInMinutes=90;
	//Adventures
	public const int maxAdventures=12;

	/// <summary>
	/// Point amounts tied to purchases; this class does not add them itself.
	/// </summary>
	public const int removeAdsBonusPoints=2000;
	public const int inApp1Points=30000;
	public const int inApp2Points=99000;

	/// <summary>
	/// Held in memory only and not saved.
	/// </summary>
	public static bool shouldSwitchToUpgrades;

	/// <summary>
	/// Step added to a stat per upgrade. GetPoints divides by the same step, so each upgrade is
	/// worth one rating point.
	/// </summary>
	const int strengthIncreaseValue=20;
	const int speedIncreaseValue=2;
	const int staminaIncreaseValue=2;
	const int attackIncreaseValue=10;

	/// <summary>
	/// Stat values written by Init on first run. GetPoints uses them as the zero point of its
	/// scale.
	/// </summary>
	const int strengthStartingValue=325;
	const int speedStartingValue=10;
	const int staminaStartingValue=10;
	public const int attackStartingValue=70;
	/// <summary>
	/// First price of any upgrade, written by DoubleAmount when a stored price is zero. It is also
	/// the step that UpdateRewardVideoValue adds.
	/// </summary>
	const int upgradesStartingPrice=100;

	/// <summary>
	/// Storage keys. Many are combined with an item number or a hash code to form per-item keys, so
	/// changing any of these strings leaves existing saves under the old key, where nothing reads
	/// them.
	/// </summary>
	const string strengthKey="Sqwedas";
	const string speedKey="Spdddasdsadas";
	const string staminaKey="St;sadlwpadoasp";
	const string attackKey="AKldkasldkasldkwlke";
	const string firstRunKey="Frjasdksajdaskjkj";
	const string killsKey="Kkalsdklasdkasl";
	const string currencyKey="Mlksdlasksalklk";
	const string totalCurrencyKey="Tkasldasjdasj";

	const string strengthUpgradePriceKey="Spdasl;dsalksadkl";
	const string speedUpgradePriceKey="St;dsalksadkl";
	const string staminaUpgradePriceKey="Sm;dsalksadkl";
	const string attackUpgradePriceKey="AGDLalsk-popo";
	const string rainKey="Rkawldsak";
	const string playerAttackKey="PAalsdkasldjsa";

	const string dayTimeKey="dKTlwadjkasjaskjd";
	const string levelKey="Llaskdladaslj";
	const string combinationKey="CKsakdlaslx;;;;";
	const string gamePlayCountKey="GPKaldlwl;llk";
	const string restartCountKey="RSdkasldlPKaldlwl;llk";
	const string rewardVideoKey="RVKlasdpqwell;;l;l";

	const string familyKey="FLKasdpwpwoeop";
	const string familyDeathKey="fDDLKSalsdalsk";
	const string InstructionKey="FMKASDladskdlsk";
	const string workersKey="KDslk123213021-1203-";
	const string queenKey="QKKKKKKasldkas-1203-";
	const string queenMoveKey="QKKKKKKasMMMMmldkas-1203-";
	const string soliderKey="SKLKDSLkasld00090";

	const string instructionEnemyKey="IEKlaskdalskl";
	const string workersCurrentCategoryKey="WKCKslada00```-1203-";
	const string solidersCurrentCategoryKey="SDKLSDda00```-1203-";
	const string unlockedWorkersKey="lakdlaskdlasdklsaWKey";
	const string unlockedSoldiersKey="lakdlaskdlasdklsaSolskdaKey";

	const string enemyClanDeathKey="ECLdklasdklakalsdklasdkasldkl";
	const string bossDeathKey="BKDLKas2oepweqwe@@!#@!#";
	const string superBossDeathKey="SBKDLKao2pe12op21pwqoeqqWEQWOpoppo";

	const string textureIndexKey="tuskdlasdklsa";
	const string callSoundIndexKey="cSldksalksdalk";
	const string tatooIndexKey="tatooIndexKey";

	const string gameWonKey="GEWLEKW";
	const string startClipKey="SCKLskdalsk";
	const string attackClipKey="ACLKasldkldksl";

	const string taskKey="TKldkaskdlskeowqpop-0-";
	const string miniTaskKey="MTKldkaskdlskeowqpop-0-";
	const string eggTimeKey="E!3pdf4oplekr";
	const string eggHatchKey="EHLSKdas;ld;l";
	const string eggHatchTimeKey="k2EHLSKdas;ld;l";
	const string qualityKey="qkla-2eowpq";

	const string invincibilityKey="IKLdksaldksaldkasldkaslk";
	const string iceBallKey="HKLksllIKLdksaldksaldkasldkaslk";
	const string lighteningBoltKey="LKVKLVBBBIKLdksaldksaldkasldkaslk";
	const string fireballKey="FBLksldsklIKLdksaldksaldkasldkaslk";

	/// <summary>
	/// Music and SFX are the only values read and written through PlayerPrefs directly rather than
	/// KTPlayerPrefs.
	/// </summary>
	const string musicKey="Music";
	const string sfxKey="SFX";

	const string nameKey="NKJDkasdoasidqwowioi";
	const string logKey="Lkalskd2oewqoeiqwoeiwoqei";
	const string bookKey="BKlfkslkdapodpoeqpwewoi";
	const string potionKey="potionKey";
	const string otherMagicItemKey="otherMagicItemKey";
	const string magicKey="magicKey";
	const string chestKey="chestKey";
	const string keyKey="keyKey";
	const string tatooCraftKey="tatooCraftKey";
	const string gemKey="gemKey";
	const string wiseMessageKey="WMKSDaspdoa-0-0-";

	const string removeAdsKey="RKklsadksaapoda";

	const string initialMessageKey="IMLKdlaskdsaok";
	const string deathMessageKey="DLKlsaIMLKdlaskdsaok";

	const string unlockBossKey="UBKLkald0e021";
	const string unlockClanBossKey="UCBKLkald0e02144";

	const string invasionEnemyTypeKey="ETKVKlkcIVKLDlsdsa--";
	const string invasionNumberKey="NNNETKVKlkcIVKLDlsdsa--";

	const string messageCountKey="mSkadaskdqpdoaspdopa";

	const string storykey="KSKLDsadksal";
	const string questKey="qLASKdaslkda";

	const string familyFriendKey="familyFriendKey";
	const string backgroundMusicIndexKey="backgounrMusicIndexKey";
	const string ambushEnableKey="ambushEnableKey";

	const string cubBornKey="cubBornKey";

	const string canAddRandomBossesKey="canAddRandomBosses";

	const string deathPosKey="deathPosKey";
	const string spawnPointKey="spawnPointKey";

	/// <summary>
	/// Guards Init, so analytics startup and first-run seeding happen at most once per process.
	/// </summary>
	private static bool isInitialized;

	/// <summary>
	/// Session-only choices set before a battle or mode starts. They are not saved and reset on
	/// each launch.
	/// </summary>
	private static Constants.GameType gameType;
	private static Constants.EnemyType battleType;

	/// <summary>
	/// Starts true, but Init sets it false on Android and iPhone.
	/// </summary>
	public static bool canPlayStartingAd=true;

	public static int cutSceneStoryNumber=14;
	public static GameModeType gameModeType=GameModeType.kOffline;

	/// <summary>
	/// True once AddRandomBosses has stored a nonzero value; nothing here sets it back.
	/// </summary>
	public static bool CanAddRandomBosses(){
		int value=KTPlayerPrefs.GetInt(canAddRandomBossesKey);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void AddRandomBosses(){
		KTPlayerPrefs.SetInt(canAddRandomBossesKey,1212);
	}

	/// <summary>
	/// Each magic type gets its own key: magicKey, an underscore, then the enum's int value. The
	/// unlock pairs down to UnlockOtherMagicItem use the same scheme with their own prefix.
	/// </summary>
	public static bool IsMagicCrafted(MagicType type){
		int value=KTPlayerPrefs.GetInt(magicKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void CraftMagic(MagicType type){
		KTPlayerPrefs.SetInt(magicKey+"_"+(int)type,1212);
	}

	public static bool IsTatooCrafted(int num){
		int value=KTPlayerPrefs.GetInt(tatooCraftKey+"_"+num);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void CraftTatoo(int num){
		KTPlayerPrefs.SetInt(tatooCraftKey+"_"+num,1212);
	}

	public static bool IsKeyUnlocked(KeyType type){
		int value=KTPlayerPrefs.GetInt(keyKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void UnlockKey(KeyType type){
		KTPlayerPrefs.SetInt(keyKey+"_"+(int)type,1212);
	}

	public static bool IsChestUnlocked(ChestType type){
		int value=KTPlayerPrefs.GetInt(chestKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void UnlockChest(ChestType type){
		KTPlayerPrefs.SetInt(chestKey+"_"+(int)type,1212);
	}

	public static bool IsBookUnlocked(BookType type){
		int value=KTPlayerPrefs.GetInt(bookKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void UnlockBook(BookType type){
		KTPlayerPrefs.SetInt(bookKey+"_"+(int)type,1212);
	}

	public static bool IsGemUnlocked(GemType type){
		int value=KTPlayerPrefs.GetInt(gemKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void UnlockGem(GemType type){
		KTPlayerPrefs.SetInt(gemKey+"_"+(int)type,1212);
	}

	public static bool IsPotionUnlocked(PotionType type){
		int value=KTPlayerPrefs.GetInt(potionKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void UnlockPotion(PotionType type){
		KTPlayerPrefs.SetInt(potionKey+"_"+(int)type,1212);
	}

	public static bool IsOtherMagicItemUnlocked(OtherMagicItemType type){
		int value=KTPlayerPrefs.GetInt(otherMagicItemKey+"_"+(int)type);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void UnlockOtherMagicItem(OtherMagicItemType type){
		KTPlayerPrefs.SetInt(otherMagicItemKey+"_"+(int)type,1212);
	}

	public static bool IsCubBorned(){
		int value=KTPlayerPrefs.GetInt(cubBornKey);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void CubBorned(){
		KTPlayerPrefs.SetInt(cubBornKey,1212);
	}

	public static bool IsAmbushEnabled(){
		int value=KTPlayerPrefs.GetInt(ambushEnableKey);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void EnableAmbush(){
		KTPlayerPrefs.SetInt(ambushEnableKey,1212);
	}

	public static int GetBackgroundMusicIndex(){
		return KTPlayerPrefs.GetInt(backgroundMusicIndexKey);
	}

	public static void SetBackgroundMusicIndex(int index){
		KTPlayerPrefs.SetInt(backgroundMusicIndexKey,index);
	}

	/// <summary>
	/// Joins familyKey with an underscore. IsFamilyMemberUnlocked joins the same prefix with hash
	/// codes instead, so the friend flag and the unlock flag are separate keys.
	/// </summary>
	public static bool IsFamilyFriend(int familyNumber){
		string key=familyKey+"_"+familyNumber;
		int value=KTPlayerPrefs.GetInt(key);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void MakeFamilyFriend(int familyNumber){
		string key=familyKey+"_"+familyNumber;
		KTPlayerPrefs.SetInt(key,1212);
	}

	/// <summary>
	/// The selected tattoo for a family is stored at prefix_family, while ownership is stored at
	/// prefix_family_tattoo, so the two share a prefix without clashing.
	/// </summary>
	public static int GetTatooIndex(int familyIndex){
		return KTPlayerPrefs.GetInt(tatooIndexKey+"_"+familyIndex);
	}

	public static void SetTatooIndex(int familyIndex,int tatooIndex){
		KTPlayerPrefs.SetInt(tatooIndexKey+"_"+familyIndex,tatooIndex);
	}

	/// <summary>
	/// Tattoo 0 always counts as owned, so every family has at least one tattoo to select.
	/// </summary>
	public static bool IsTatooPurchased(int familyIndex,int tatooIndex){
		string key=tatooIndexKey+"_"+familyIndex+"_"+tatooIndex;
		int value=KTPlayerPrefs.GetInt(key);
		if(value!=0||tatooIndex==0){
			return true;
		}
		return false;
	}

	public static void PurchaseTatoo(int familyIndex,int tatooIndex){
		string key=tatooIndexKey+"_"+familyIndex+"_"+tatooIndex;
		KTPlayerPrefs.SetInt(key,1212);
	}

	public static int GetCallSoundIndex(){
		return KTPlayerPrefs.GetInt(callSoundIndexKey);
	}

	public static void SetCallSoundIndex(int index){
		KTPlayerPrefs.SetInt(callSoundIndexKey,index);
	}

	/// <summary>
	/// Call sound 0 always counts as owned, whatever is stored.
	/// </summary>
	public static bool IsCallSoundPurchased(int index){
		string key=callSoundIndexKey+"_"+index;
		int value=KTPlayerPrefs.GetInt(key);
		if(value!=0||index==0){
			return true;
		}
		return false;
	}

	public static void PurchaseCallSound(int index){
		string key=callSoundIndexKey+"_"+index;
		KTPlayerPrefs.SetInt(key,1212);
	}

	/// <summary>
	/// Textures 0 and 1 count as owned for every character, because any index of 1 or less passes.
	/// </summary>
	public static bool IsTexturePurchased(int characterIndex,int textureIndex){
		string key=textureIndexKey+"_"+characterIndex+"_"+textureIndex;
		int value=KTPlayerPrefs.GetInt(key);
		if(value!=0||textureIndex<=1){
			return true;
		}
		return false;
	}

	public static void PurchaseTexture(int characterIndex,int textureIndex){
		string key=textureIndexKey+"_"+characterIndex+"_"+textureIndex;
		KTPlayerPrefs.SetInt(key,1212);
	}

	/// <summary>
	/// The selected texture uses two key parts, while purchase flags add a third, so they do not
	/// overwrite each other.
	/// </summary>
	public static void SetTextureIndex(int familyIndex,int textureIndex){
		string key=textureIndexKey+"_"+familyIndex;
		KTPlayerPrefs.SetInt(key,textureIndex);
	}

	public static int GetTextureIndex(int familyIndex){
		string key=textureIndexKey+"_"+familyIndex;
		return KTPlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Increments and saves on every call, so the first call returns 1. Callers get how many times
	/// they have asked, not a read-only value.
	/// </summary>
	public static int GetInitialMessageShowCount(){
		int count=KTPlayerPrefs.GetInt(initialMessageKey)+1;
		KTPlayerPrefs.SetInt(initialMessageKey,count);
		return count;
	}

	/// <summary>
	/// Counts every call. It returns true for the first six calls and false from the seventh on,
	/// and the stored count keeps growing.
	/// </summary>
	public static bool CanShowDeathMessage(){
		int count=KTPlayerPrefs.GetInt(deathMessageKey)+1;
		bool canShow=false;
		if(count<=6){
			canShow=true;
		}else{
			canShow=false;
		}
		KTPlayerPrefs.SetInt(deathMessageKey,count);
		return canShow;
	}

	/// <summary>
	/// Any nonzero value counts as purchased, so the 123 written by PurchaseRemoveAds reads as
	/// bought.
	/// </summary>
	public static bool IsRemoveAdsPurchased(){
		int value=KTPlayerPrefs.GetInt(removeAdsKey);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void PurchaseRemoveAds(){
		KTPlayerPrefs.SetInt(removeAdsKey,123);
	}

	/// <summary>
	/// Turns a null from storage into an empty string, so callers never receive null.
	/// </summary>
	public static string GetUserName(){
		string userName=KTPlayerPrefs.GetString(nameKey);
		if(userName==null){
			userName=string.Empty;
		}
		return userName;
	}

	public static void SetUserName(string name){
		KTPlayerPrefs.SetString(nameKey,name);
	}

	/// <summary>
	/// Returns the stored index and saves the next one, wrapping to 0 past maxCount-1. With
	/// maxCount 3 the calls return 0, 1, 2, 0. A stored index left from a larger maxCount, such as
	/// 5, is returned once before the wrap to 0.
	/// </summary>
	public static int GetWiseIndex(int maxCount){
		int index=KTPlayerPrefs.GetInt(wiseMessageKey);
		int nextIndex=index+1;
		if(nextIndex>maxCount-1){
			nextIndex=0;
		}
		KTPlayerPrefs.SetInt(wiseMessageKey,nextIndex);
		return index;
	}

	/// <summary>
	/// Super bosses become available only after every counted boss and all four enemy clans are
	/// down.
	/// </summary>
	public static bool CanShowSuperBosses(){
		return AreAllBossesDefeated()&&AreAllEnemyClansDefeated();
	}

	/// <summary>
	/// Mates are family members 1 to 6 as tracked by IsFamilyMemberUnlocked.
	/// </summary>
	public static bool AreAllMatesFound(){
		return IsFamilyMemberUnlocked(1)&&IsFamilyMemberUnlocked(2)&&IsFamilyMemberUnlocked(3)&&IsFamilyMemberUnlocked(4)&&IsFamilyMemberUnlocked(5)&&IsFamilyMemberUnlocked(6);
	}

	/// <summary>
	/// Any non-empty string marks a log. The key joins the owner's enum name, logNum and
	/// familyNumber with _$ and _@ so the numbers stay apart. Once all logs are touched, the tip is
	/// shown on every later touch, repeats included.
	/// </summary>
	public static void TouchLog(Constants.LogOwner owner,int logNum,int familyNumber){
		KTPlayerPrefs.SetString(logKey+"_"+owner+"_$"+logNum+"_@"+familyNumber,"alsd;sa");
		if(AreAllLogsTouched()&&GameController.SharedController()!=null){
			GameController.SharedController().ShowTipText("Your Home Base is Complete!",3f);
		}
	}

	/// <summary>
	/// All 20 logs must be marked: 4 for the player and 4 for each of mate families 1 to 4.
	/// </summary>
	private static bool AreAllLogsTouched(){
		bool allTouched=true;
		// The player's logs 1..4 are stored with family -1. After that, logs 1..4 of mate families
		// 1..4 are checked. The inner break only leaves the current log's loop.
		for(int i=0;i<4;i++){
			if(!IsLogTouched(Constants.LogOwner.kOwnerPlayer,i+1,-1)){
				allTouched=false;
				break;
			}
		}
		if(allTouched){
			for(int log=0;log<4;log++){
				for(int family=0;family<4;family++){
					if(!IsLogTouched(Constants.LogOwner.kOwnerPlayerMate,log+1,family+1)){
						allTouched=false;
						break;
					}
				}
			}
		}
		return allTouched;
	}

	/// <summary>
	/// True for any non-empty stored string, matching what TouchLog writes.
	/// </summary>
	public static bool IsLogTouched(Constants.LogOwner owner,int logNum,int familyNumber){
		string value=KTPlayerPrefs.GetString(logKey+"_"+owner+"_$"+logNum+"_@"+familyNumber);
		if(value!=null&&!value.Equals(string.Empty)){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear search over a small array; ignoreTypes must not be null.
	/// </summary>
	private static bool IsIgnoreable(Constants.EnemyBossType[] ignoreTypes,Constants.EnemyBossType checkType){
		bool ignoreable=false;
		for(int i=0;i<ignoreTypes.Length;i++){
			if(checkType==ignoreTypes[i]){
				ignoreable=true;
				break;
			}
		}
		return ignoreable;
	}

	/// <summary>
	/// Walks every EnemyBossType value, skipping value 0 and the two types in ignoreTypes, and
	/// stops at the first boss still alive. Any new enum value becomes required for this check
	/// unless it is added to ignoreTypes.
	/// </summary>
	public static bool AreAllBossesDefeated(){
		Array bossTypes=Enum.GetValues(typeof(Constants.EnemyBossType));
		bool allDefeated=true;
		Constants.EnemyBossType[] ignoreTypes=new Constants.EnemyBossType[]{Constants.EnemyBossType.kBossRhinoBeetle,Constants.EnemyBossType.kEnemyButterFly};
		foreach(Constants.EnemyBossType bossType in bossTypes){
			if(!IsBossKilled(bossType)&&(int)bossType!=0&&!IsIgnoreable(ignoreTypes,bossType)){
				allDefeated=false;
				break;
			}
		}
		return allDefeated;
	}

	/// <summary>
	/// Same rule as AreAllBossesDefeated but reads the super-boss keys, so a type killed as a
	/// normal boss still counts as alive here.
	/// </summary>
	public static bool AreAllSuperBossesDefeated(){
		Array bossTypes=Enum.GetValues(typeof(Constants.EnemyBossType));
		bool allDefeated=true;
		Constants.EnemyBossType[] ignoreTypes=new Constants.EnemyBossType[]{Constants.EnemyBossType.kBossRhinoBeetle,Constants.EnemyBossType.kEnemyButterFly};
		foreach(Constants.EnemyBossType bossType in bossTypes){
			if(!IsSuperBossKilled(bossType)&&(int)bossType!=0&&!IsIgnoreable(ignoreTypes,bossType)){
				allDefeated=false;
				break;
			}
		}
		return allDefeated;
	}

	/// <summary>
	/// Clans are numbered 1 to 4; ResetAllBosses clears the same four.
	/// </summary>
	public static bool AreAllEnemyClansDefeated(){
		return IsEnemyClanKilled(1)&&IsEnemyClanKilled(2)&&IsEnemyClanKilled(3)&&IsEnemyClanKilled(4);
	}

	/// <summary>
	/// Read straight from PlayerPrefs. An absent key gives Unity's default of 0 until Init's
	/// first-run seeding writes 1.
	/// </summary>
	public static float GetMusicValue(){
		return PlayerPrefs.GetFloat(musicKey);
	}

	/// <summary>
	/// Save writes to disk at once rather than waiting for a normal quit.
	/// </summary>
	public static void SetMusicValue(float val){
		PlayerPrefs.SetFloat(musicKey,val);
		PlayerPrefs.Save();
	}

	public static float GetSFXValue(){
		return PlayerPrefs.GetFloat(sfxKey);
	}

	public static void SetSFXValue(float val){
		PlayerPrefs.SetFloat(sfxKey,val);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Counts of owned single-use powers, one key per power.
	/// </summary>
	public static int GetInvincibilites(){
		return KTPlayerPrefs.GetInt(invincibilityKey);
	}

	/// <summary>
	/// Adds val to the stored count, so a negative val spends; nothing here stops the count going
	/// below zero.
	/// </summary>
	public static void UpdateInvincibilites(int val){
		KTPlayerPrefs.SetInt(invincibilityKey,val+GetInvincibilites());
	}

	public static int GetIceBalls(){
		return KTPlayerPrefs.GetInt(iceBallKey);
	}

	public static void UpdateIceBalls(int val){
		KTPlayerPrefs.SetInt(iceBallKey,val+GetIceBalls());
	}

	public static int GetFireballs(){
		return KTPlayerPrefs.GetInt(fireballKey);
	}

	public static void UpdateFireballs(int val){
		KTPlayerPrefs.SetInt(fireballKey,val+GetFireballs());
	}

	public static int GetLightenings(){
		return KTPlayerPrefs.GetInt(lighteningBoltKey);
	}

	public static void UpdateLightenings(int val){
		KTPlayerPrefs.SetInt(lighteningBoltKey,val+GetLightenings());
	}

	/// <summary>
	/// Stored 0, 1 and 2 map to high, medium and low; any other value, including an unset key,
	/// gives high. This only reads the setting; SetQuality is what applies it to QualitySettings.
	/// </summary>
	public static Constants.Quality GetQuality(){
		int value=GetValue(qualityKey);
		Constants.Quality quality=Constants.Quality.kQualityHigh;
		switch(value){
		case 0:
			quality=Constants.Quality.kQualityHigh;
			break;
		case 1:
			quality=Constants.Quality.kQualityMedium;
			break;
		case 2:
			quality=Constants.Quality.kQualityLow;
			break;
		}
		return quality;
	}

	/// <summary>
	/// Applies and saves in one call. masterTextureLimit 0, 1 and 2 use full, half and quarter
	/// texture resolution, and shadowDistance 0 turns shadows off. An unmatched enum value keeps
	/// the high settings and stores -1, which GetQuality reads back as high.
	/// </summary>
	public static void SetQuality(Constants.Quality quality){
		int value=-1;
		int textureLimit=0;
		int shadowDistance=50;
		switch(quality){
		case Constants.Quality.kQualityHigh:
			value=0;
			textureLimit=0;
			shadowDistance=50;
			break;
		case Constants.Quality.kQualityMedium:
			value=1;
			textureLimit=1;
			shadowDistance=25;
			break;
		case Constants.Quality.kQualityLow:
			value=2;
			textureLimit=2;
			shadowDistance=0;
			break;
		}
		QualitySettings.masterTextureLimit=textureLimit;
		QualitySettings.shadowDistance=shadowDistance;
		SetValue(qualityKey,value);
	}

	/// <summary>
	/// Round-robin like GetWiseIndex: returns the stored index and saves the next, wrapping to 0
	/// after maxClips-1.
	/// </summary>
	public static int GetStartClipIndex(int maxClips){
		int index=GetValue(startClipKey);
		int nextIndex=index;
		nextIndex++;
		if(nextIndex>maxClips-1){
			nextIndex=0;
		}
		SetValue(startClipKey,nextIndex);
		return index;
	}

	/// <summary>
	/// Cycles through 0, 1 and 2, returning the current value before advancing.
	/// </summary>
	public static int GetAttackClipIndex(){
		int index=GetValue(attackClipKey);
		int nextIndex=index;
		nextIndex++;
		if(nextIndex>2){
			nextIndex=0;
		}
		SetValue(attackClipKey,nextIndex);
		return index;
	}

	/// <summary>
	/// Lay time is the current Unix seconds plus timeOffset. The hatch time is derived from it at
	/// once so the two keys stay consistent. Egg keys append the number with no separator.
	/// </summary>
	public static void SetEggLayTime(int eggNumber,int timeOffset=0){
		string key=eggTimeKey+eggNumber;
		int layTime=GetCurrentTime()+timeOffset;
		SetValue(key,layTime);
		SetEggHatchTime(eggNumber,layTime);
	}

	public static int GetEggLayTime(int eggNumber){
		string key=eggTimeKey+eggNumber;
		return GetValue(key);
	}

	/// <summary>
	/// Example: egg 2 laid at time T hatches at T + 45*60 = T + 2700 seconds. An egg number outside
	/// 1 to 4 gets a zero delay, so its hatch time equals its lay time.
	/// </summary>
	public static void SetEggHatchTime(int eggNumber,int layTime){
		string key=eggHatchTimeKey+eggNumber;
		int hatchTime=0;
		switch(eggNumber){
		case 1:
			hatchTime=egg1HatchTimeInMinutes;
			break;
		case 2:
			hatchTime=egg2HatchTimeInMinutes;
			break;
		case 3:
			hatchTime=egg3HatchTimeInMinutes;
			break;
		case 4:
			hatchTime=egg4HatchTimeInMinutes;
			break;
		}
		hatchTime*=60;
		hatchTime+=layTime;
		SetValue(key,hatchTime);
	}

	public static int GetEggHatchTime(int eggNumber){
		string key=eggHatchTimeKey+eggNumber;
		return GetValue(key);
	}

	/// <summary>
	/// Any nonzero value marks the egg as hatched; GetEggHatched checks only for zero.
	/// </summary>
	public static void SetEggHatched(int eggNumber){
		string key=eggHatchKey+eggNumber;
		SetValue(key,1345);
	}

	public static bool GetEggHatched(int eggNumber){
		string key=eggHatchKey+eggNumber;
		int value=GetValue(key);
		if(value==0){
			return false;
		}
		return true;
	}

	public static int GetGamePlayCount(){
		return GetValue(gamePlayCountKey);
	}

	public static void UpdateGamePlayCount(){
		SetValue(gamePlayCountKey,GetGamePlayCount()+1);
	}

	public static int GetRestartCount(){
		return GetValue(restartCountKey);
	}

	public static void UpdateRestartCount(){
		SetValue(restartCountKey,GetRestartCount()+1);
	}

	/// <summary>
	/// Toggles the stored value between 0 and 1.
	/// </summary>
	public static void UpdateCombinationValue(){
		int value=GetCombinationValue();
		value++;
		if(value>1){
			value=0;
		}
		SetValue(combinationKey,value);
	}

	public static int GetCombinationValue(){
		return GetValue(combinationKey);
	}

	public static void SetGameType(Constants.GameType type){
		gameType=type;
	}

	public static Constants.GameType GetGameType(){
		return gameType;
	}

	public static void SetBattleType(Constants.EnemyType type){
		battleType=type;
	}

	public static Constants.EnemyType GetBattleType(){
		return battleType;
	}

	public static int GetDayTimeValue(){
		return GetValue(dayTimeKey);
	}

	/// <summary>
	/// Advances 0, 1, 2, 3 and then back to 0 on each call.
	/// </summary>
	public static void SetDayTimeValue(){
		int value=GetDayTimeValue();
		value++;
		if(value>3){
			value=0;
		}
		SetValue(dayTimeKey,value);
	}

	public static int GetPlayerAttackType(){
		return GetValue(playerAttackKey);
	}

	/// <summary>
	/// Toggles: a stored 0 becomes 1, and any other value becomes 0.
	/// </summary>
	public static void SetPlayerAttackType(){
		int value=0;
		if(GetValue(playerAttackKey)==0){
			value=1;
		}
		SetValue(playerAttackKey,value);
	}

	public static int GetRainCount(){
		return GetValue(rainKey);
	}

	public static void SetRainCount(){
		SetValue(rainKey,GetValue(rainKey)+1);
	}

	/// <summary>
	/// Returns a fixed 500 and does not read rewardVideoKey.
	/// </summary>
	public static int GetRewardVideoValue(){
		return 500;
	}

	/// <summary>
	/// Because GetRewardVideoValue returns 500, this always writes 600. Neither the zero branch nor
	/// the cap at 900 is reached.
	/// </summary>
	public static void UpdateRewardVideoValue(){
		int value=GetRewardVideoValue();
		if(value==0){
			value=200;
		}else if(value<900){
			value+=upgradesStartingPrice;
		}
		SetValue(rewardVideoKey,value);
	}

	/// <summary>
	/// Init seeds each price to 100 on first run, and the price doubles after each upgrade of the
	/// matching stat.
	/// </summary>
	public static int GetStrengthUpgradePrice(){
		return GetValue(strengthUpgradePriceKey);
	}

	public static int GetSpeedUpgradePrice(){
		return GetValue(speedUpgradePriceKey);
	}

	public static int GetAttackUpgradePrice(){
		return GetValue(attackUpgradePriceKey);
	}

	public static int GetStaminaUpgradePrice(){
		return GetValue(staminaUpgradePriceKey);
	}

	/// <summary>
	/// Converts the raw stat into a rating from 1 to 10; see GetPoints.
	/// </summary>
	public static int GetStrengthPoints(){
		return GetPoints(GetStrength(),strengthIncreaseValue,strengthStartingValue);
	}

	public static int GetSpeedPoints(){
		return GetPoints(GetSpeed(),speedIncreaseValue,speedStartingValue);
	}

	public static int GetStaminaPoints(){
		return GetPoints(GetStamina(),staminaIncreaseValue,staminaStartingValue);
	}

	public static int GetAttackPoints(){
		return GetPoints(GetAttack(),attackIncreaseValue,attackStartingValue);
	}

	/// <summary>
	/// The price doubles after the stat rises, so calling GetStrengthUpgradePrice afterwards
	/// returns the next price, not the one just paid. The other three Update methods follow the
	/// same order.
	/// </summary>
	public static void UpdateStrength(){
		SetStrength(strengthIncreaseValue+GetStrength());
		UpdateStrengthUpgradePrice();
	}

	public static void UpdateStamina(){
		SetStamina(staminaIncreaseValue+GetStamina());
		UpdateStaminaUpgradePrice();
	}

	public static void UpdateSpeed(){
		SetSpeed(speedIncreaseValue+GetSpeed());
		UpdateSpeedUpgradePrice();
	}

	public static void UpdateAttack(){
		SetAttack(attackIncreaseValue+GetAttack());
		UpdateAttackpgradePrice();
	}

	/// <summary>
	/// Kill keys join killsKey, its hash code, the type, and the type's hash code, which for an int
	/// is the value itself, so type 3 ends in "33". The units are added to the stored count.
	/// </summary>
	public static void UpdateKills(int type,int units){
		string key=killsKey+killsKey.GetHashCode()+type+type.GetHashCode();
		SetValue(key,units+GetValue(key));
	}

	/// <summary>
	/// Stars share a key with the adventure unlock flag, so any nonzero star count also unlocks the
	/// level.
	/// </summary>
	public static void SetAventureStars(int level,int stars){
		string key=levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
		SetValue(key,stars);
	}

	/// <summary>
	/// Writes -1 only when the level is locked, so recorded stars are never overwritten.
	/// GetLevelStars then returns -1 for a level that is unlocked but not yet rated.
	/// </summary>
	public static void UnlockAdventure(int level){
		if(!IsAdventureUnlocked(level)){
			string key=levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
			SetValue(key,-1);
		}
	}

	/// <summary>
	/// Level 1 is always unlocked, whatever is stored.
	/// </summary>
	public static bool IsAdventureUnlocked(int level){
		string key=levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
		int value=GetValue(key);
		if(value!=0||level==1){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns whether all six mates are found after this unlock, so the caller can react to the
	/// last one.
	/// </summary>
	public static bool UnlockFamilyMember(int num){
		if(!IsFamilyMemberUnlocked(num)){
			string key=familyKey+familyKey.GetHashCode()+num+num.GetHashCode();
			SetValue(key,-1);
		}
		return AreAllMatesFound();
	}

	public static bool IsFamilyMemberUnlocked(int num){
		string key=familyKey+familyKey.GetHashCode()+num+num.GetHashCode();
		int value=GetValue(key);
		if(value!=0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Death flags use their own key, so a killed member still reads as unlocked.
	/// </summary>
	public static void KillFamilyMember(int num){
		if(!IsFamilyMemberKilled(num)){
			string key=familyDeathKey+familyDeathKey.GetHashCode()+num+num.GetHashCode();
			SetValue(key,-1);
		}
	}

	public static bool IsFamilyMemberKilled(int num){
		string key=familyDeathKey+familyDeathKey.GetHashCode()+num+num.GetHashCode();
		int value=GetValue(key);
		if(value!=0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks the clan and checks for a win only on a new kill. It returns whether all four clans
	/// are down, also when this clan was already dead.
	/// </summary>
	public static bool KillEnemyClan(int num){
		if(!IsEnemyClanKilled(num)){
			string key=enemyClanDeathKey+enemyClanDeathKey.GetHashCode()+num+num.GetHashCode();
			SetValue(key,-1);
			if(GameController.SharedController()!=null&&IsGameWon()){
				GameController.SharedController().ShowGameWonAlert();
			}
		}
		return AreAllEnemyClansDefeated();
	}

	public static bool IsEnemyClanKilled(int num){
		string key=enemyClanDeathKey+enemyClanDeathKey.GetHashCode()+num+num.GetHashCode();
		int value=GetValue(key);
		if(value!=0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// A new kill returns whether all counted bosses are now down. A repeat kill returns false even
	/// when they are.
	/// </summary>
	public static bool KillBoss(Constants.EnemyBossType type){
		if(!IsBossKilled(type)){
			// Boss keys use the enum member's name, so renaming a member makes its saved kill
			// unreadable.
			string bossKey=bossDeathKey+"_"+type.ToString();
			string key=bossKey+bossKey.GetHashCode();
			SetValue(key,-1);
			CheckForWonGame(Constants.BossCategory.kBossNormal);
			return AreAllBossesDefeated();
		}
		return false;
	}

	public static bool IsBossKilled(Constants.EnemyBossType type){
		string bossKey=bossDeathKey+"_"+type.ToString();
		string key=bossKey+bossKey.GetHashCode();
		int value=GetValue(key);
		if(value!=0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same flow as KillBoss, using super-boss keys and the super category for the win check.
	/// </summary>
	public static bool KillSuperBoss(Constants.EnemyBossType type){
		if(!IsSuperBossKilled(type)){
			string bossKey=superBossDeathKey+"_"+type.ToString();
			string key=bossKey+bossKey.GetHashCode();
			SetValue(key,-1);
			CheckForWonGame(Constants.BossCategory.kBossSuper);
			return AreAllSuperBossesDefeated();
		}
		return false;
	}

	public static bool IsSuperBossKilled(Constants.EnemyBossType type){
		string bossKey=superBossDeathKey+"_"+type.ToString();
		string key=bossKey+bossKey.GetHashCode();
		int value=GetValue(key);
		if(value!=0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Announces a completed category on every call that finds it complete, then calls IsGameWon,
	/// which reports a win only once.
	/// </summary>
	private static void CheckForWonGame(Constants.BossCategory type){
		if(GameController.SharedController()!=null){
			if(type==Constants.BossCategory.kBossNormal){
				if(AreAllBossesDefeated()){
					GameController.SharedController().soundManager.PlayAllBossesDefeatSound();
					GameController.SharedController().ShowTipText("All Bosses have been Defeated!",3f);
				}
			}else if(AreAllSuperBossesDefeated()){
				GameController.SharedController().soundManager.PlayAllBossesDefeatSound();
				GameController.SharedController().ShowTipText("All Super Bosses have been Defeated!",3f);
			}
			if(IsGameWon()){
				GameController.SharedController().ShowGameWonAlert();
			}
		}
	}

	/// <summary>
	/// Has a side effect: the first time all three conditions hold, it stores gameWonKey and
	/// returns true. Every later call returns false even though the game stays won, so a call made
	/// only to check the state uses up the single true result.
	/// </summary>
	public static bool IsGameWon(){
		bool isWon=AreAllBossesDefeated()&&AreAllSuperBossesDefeated()&&AreAllEnemyClansDefeated();
		if(isWon){
			if(GetValue(gameWonKey)==0){
				SetValue(gameWonKey,123);
			}else{
				isWon=false;
			}
		}
		return isWon;
	}

	/// <summary>
	/// Returns -1 for an unlocked level with no stars, and 0 for a locked one.
	/// </summary>
	public static int GetLevelStars(int level){
		string key=levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
		return GetValue(key);
	}

	/// <summary>
	/// Negative units spend currency without lowering the total, so the total, and the level
	/// derived from it, only ever rise.
	/// </summary>
	public static void UpdateCurrency(int units){
		SetValue(currencyKey,units+GetCurrency());
		if(units>0){
			SetValue(totalCurrencyKey,units+GetTotalCurrency());
		}
	}

	/// <summary>
	/// Sums kill types 1 to 9; counts stored for any other type number are left out.
	/// </summary>
	public static int GetTotalKills(){
		int total=0;
		for(int type=1;type<=9;type++){
			total+=GetKills(type);
		}
		return total;
	}

	public static int GetCurrency(){
		return GetValue(currencyKey);
	}

	public static int GetTotalCurrency(){
		return GetValue(totalCurrencyKey);
	}

	public static int GetKills(int type){
		string key=killsKey+killsKey.GetHashCode()+type+type.GetHashCode();
		return GetValue(key);
	}

	/// <summary>
	/// Example: a total of 2500 gives 2500/1000+1 = 3, and totals from 0 to 999 give 1.
	/// </summary>
	public static int GetLevel(){
		int level=0;
		int totalCurrency=GetTotalCurrency();
		if(totalCurrency==0){
			return 1;
		}
		level=totalCurrency/levelIncrementScore+1;
		if(level<=1){
			level=1;
		}
		return level;
	}

	public static int GetNextLevel(){
		return GetLevel()+1;
	}

	/// <summary>
	/// Any nonzero value marks the task done.
	/// </summary>
	public static bool IsTaskCompleted(int taskNumber){
		int value=GetValue(taskKey+taskNumber);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void CompleteTask(int taskNumber){
		SetValue(taskKey+taskNumber,1234);
	}

	/// <summary>
	/// The key appends taskNumber and then miniTaskNumber directly after the prefix.
	/// </summary>
	public static bool IsMiniTaskCompleted(int taskNumber,int miniTaskNumber){
		int value=GetValue(miniTaskKey+taskNumber+miniTaskNumber);
		if(value==0){
			return false;
		}
		return true;
	}

	public static void CompleteMiniTask(int taskNumber,int miniTaskNumber){
		SetValue(miniTaskKey+taskNumber+miniTaskNumber,1234);
	}

	/// <summary>
	/// Writes a marker on its first check, so it returns true only once per save; Init calls it
	/// once.
	/// </summary>
	private static bool IsFirstRun(){
		string value=KTPlayerPrefs.GetString(firstRunKey);
		if(value==null||value.Equals(string.Empty)){
			KTPlayerPrefs.SetString(firstRunKey,"asdlsdkasdsa");
			return true;
		}
		return false;
	}

	private static void UpdateStrengthUpgradePrice(){
		DoubleAmount(strengthUpgradePriceKey,GetStrengthUpgradePrice());
	}

	private static void UpdateStaminaUpgradePrice(){
		DoubleAmount(staminaUpgradePriceKey,GetStaminaUpgradePrice());
	}

	private static void UpdateSpeedUpgradePrice(){
		DoubleAmount(speedUpgradePriceKey,GetSpeedUpgradePrice());
	}

	private static void UpdateAttackpgradePrice(){
		DoubleAmount(attackUpgradePriceKey,GetAttackUpgradePrice());
	}

	/// <summary>
	/// Integer division. Example: strength 365 gives (365-325)/20+1 = 3. A stat at its starting
	/// value gives 1, and the result is capped at 10.
	/// </summary>
	private static int GetPoints(int currentValue,int increaseValue,int startingValue){
		int points=(currentValue-startingValue)/increaseValue+1;
		if(points>10){
			points=10;
		}
		return points;
	}

	/// <summary>
	/// A zero price counts as unset, so the first call writes 100; later calls give 200, 400 and so
	/// on.
	/// </summary>
	private static void DoubleAmount(string key,int val){
		if(val==0){
			SetValue(key,upgradesStartingPrice);
		}else{
			SetValue(key,val*2);
		}
	}

	private static void SetStrength(int units){
		SetValue(strengthKey,units);
	}

	private static void SetStamina(int units){
		SetValue(staminaKey,units);
	}

	private static void SetAttack(int units){
		SetValue(attackKey,units);
	}

	private static void SetSpeed(int units){
		SetValue(speedKey,units);
	}

	/// <summary>
	/// All int storage in this class, apart from the direct KTPlayerPrefs calls, goes through
	/// SetValue and GetValue.
	/// </summary>
	private static void SetValue(string key,int val){
		KTPlayerPrefs.SetInt(key,val);
	}

	private static int GetValue(string key){
		return KTPlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Sets the ad flags before AdManager.Init runs and checks for a first run afterwards. On first
	/// run the four price updates find zero and write 100 each, the reward video value becomes 600,
	/// and music and SFX are set to full volume.
	/// </summary>
	public static void Init(){
		if(!isInitialized){
			isInitialized=true;
			KTFlurry.Instance.StartSession(flurryiOSId,flurryAndroidId);
			if(Application.platform==RuntimePlatform.Android){
				isProVersion=false;
				canPlayStartingAd=false;
			}else if(Application.platform==RuntimePlatform.IPhonePlayer){
				isProVersion=false;
				canPlayStartingAd=false;
				if(IsRemoveAdsPurchased()){
					isProVersion=true;
				}
			}
			AdManager.Init();
			if(IsFirstRun()){
				UpdateRewardVideoValue();
				SetStrength(strengthStartingValue);
				SetSpeed(speedStartingValue);
				SetStamina(staminaStartingValue);
				SetAttack(attackStartingValue);
				UpdateSpeedUpgradePrice();
				UpdateStrengthUpgradePrice();
				UpdateStaminaUpgradePrice();
				UpdateAttackpgradePrice();
				SetMusicValue(1f);
				SetSFXValue(1f);
			}
		}
	}

	public static int GetStrength(){
		return GetValue(strengthKey);
	}

	public static int GetAttack(){
		return GetValue(attackKey);
	}

	private static int GetStamina(){
		return GetValue(staminaKey);
	}

	public static int GetSpeed(){
		return GetValue(speedKey);
	}

	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, cast to int.
	/// </summary>
	public static int GetCurrentTime(){
		DateTime epoch=new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		return (int)(DateTime.UtcNow-epoch).TotalSeconds;
	}

	/// <summary>
	/// Returns an empty record: blank strings, zero counts, one-element arrays and no extra type.
	/// No stored data is read.
	/// </summary>
	public static Constants.AdventuresData GetAdventuresData(){
		string title=string.Empty;
		string description=string.Empty;
		int[] values=new int[1];
		int firstCount=0;
		int secondCount=0;
		Constants.EnemyType[] enemyTypes=new Constants.EnemyType[1];
		Constants.ExtraType extraType=Constants.ExtraType.kExtraNone;
		return new Constants.AdventuresData(title,description,values,firstCount,enemyTypes,extraType,secondCount);
	}

	/// <summary>
	/// The major version before the first dot is parsed, so "10.3" gives 10. If parsing fails,
	/// TryParse sets the result to 0.
	/// </summary>
	public static float GetiOSVersion(){
		float version=-1f;
		string versionText=SystemInfo.operatingSystem.Replace("iPhone OS ",string.Empty);
		float.TryParse(versionText.Split('.')[0],out version);
		return version;
	}

	/// <summary>
	/// Extension method that copies declared, not inherited, public and non-public instance members
	/// from other onto comp. It returns null when the two runtime types differ. Writable properties
	/// whose setter throws are skipped silently, while fields are copied with no such guard.
	/// </summary>
	public static T GetCopyOf<T>(this Component comp,T other) where T:Component{
		Type type=comp.GetType();
		if(type!=other.GetType()){
			return null;
		}
		BindingFlags flags=BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.DeclaredOnly;
		PropertyInfo[] properties=type.GetProperties(flags);
		foreach(PropertyInfo property in properties){
			if(property.CanWrite){
				try{
					property.SetValue(comp,property.GetValue(other,null),null);
				}catch{
				}
			}
		}
		FieldInfo[] fields=type.GetFields(flags);
		foreach(FieldInfo field in fields){
			field.SetValue(comp,field.GetValue(other));
		}
		return comp as T;
	}

	/// <summary>
	/// The reset methods write 0, which every Is...Killed check reads as alive.
	/// </summary>
	private static void ResetEnemyClan(int num){
		string key=enemyClanDeathKey+enemyClanDeathKey.GetHashCode()+num+num.GetHashCode();
		SetValue(key,0);
	}

	private static void ResetBoss(Constants.EnemyBossType type){
		string bossKey=bossDeathKey+"_"+type.ToString();
		string key=bossKey+bossKey.GetHashCode();
		SetValue(key,0);
	}

	private static void ResetSuperBoss(Constants.EnemyBossType type){
		string bossKey=superBossDeathKey+"_"+type.ToString();
		string key=bossKey+bossKey.GetHashCode();
		SetValue(key,0);
	}

	/// <summary>
	/// Clears clan, boss and super-boss kills but not gameWonKey, so IsGameWon will not report a
	/// second win after a reset.
	/// </summary>
	public static void ResetAllBosses(){
		for(int num=1;num<=4;num++){
			ResetEnemyClan(num);
		}
		Array bossTypes=Enum.GetValues(typeof(Constants.EnemyBossType));
		foreach(Constants.EnemyBossType bossType in bossTypes){
			ResetBoss(bossType);
			ResetSuperBoss(bossType);
		}
	}

	/// <summary>
	/// Stores the enum as its int and casts it back, so an unset key reads as enum value 0.
	/// </summary>
	public static void SetUnlockBoss(Constants.EnemyBossType type){
		KTPlayerPrefs.SetInt(unlockBossKey,(int)type);
	}

	public static Constants.EnemyBossType GetUnlockBoss(){
		return (Constants.EnemyBossType)KTPlayerPrefs.GetInt(unlockBossKey);
	}

	public static void SetUnlockClanBoss(int num){
		KTPlayerPrefs.SetInt(unlockClanBossKey,num);
	}

	public static int GetUnlockClanBoss(){
		return KTPlayerPrefs.GetInt(unlockClanBossKey);
	}

	/// <summary>
	/// Uses PlayerPrefsX rather than KTPlayerPrefs, since the value is a Vector3.
	/// </summary>
	public static void SetDeathPosition(Vector3 pos){
		PlayerPrefsX.SetVector3(deathPosKey,pos);
	}

	public static Vector3 GetDeathPosition(){
		return PlayerPrefsX.GetVector3(deathPosKey);
	}

	/// <summary>
	/// Any nonzero value marks the spawn point as unlocked; IsSpawnPointUnlocked checks only for
	/// zero.
	/// </summary>
	public static void UnlockSpawnPoint(int number){
		KTPlayerPrefs.SetInt(spawnPointKey+"_"+number,1212);
	}

	public static bool IsSpawnPointUnlocked(int number){
		int value=KTPlayerPrefs.GetInt(spawnPointKey+"_"+number);
		if(value==0){
			return false;
		}
		return true;
	}
}

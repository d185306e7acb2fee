/*
 * Keeps a pool of pre-made enemies and places them around the player on a timer. Init merges
 * optional boss entries into the land and cave lists, sums their maxCount values into the cap,
 * instantiates that many inactive enemies and starts a repeating PlaceRegularEnemies call every 30
 * s. Each placement picks a random type weighted by maxCount, takes a free pooled enemy of that
 * type and drops it at an offset around the player. totalEnemies counts placed enemies: AddEnemy
 * raises it and ReduceEnemies, called from outside, lowers it.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class EnemyData {
    public Enemy prefab;
    public int maxCount;
}

public class EnemyGenerator : MonoBehaviour {

    public int easyEnemyMaxCount = 3;

    public Transform enemyPool;
    public EnemyData[] enemiesData;
    public EnemyData[] caveEnemiesData;
    public EnemyData[] bossEnemyData;

    public float placementDifference;

    public LayerMask enemyPlacementLayer;

    private int maxEnemies; // sum of all max counts
    private int totalEnemies; //number or enemgies on screen

    private List<Enemy> enemyList;

    /// <summary>
    /// False until Init runs; the setter can pause placement while the timer keeps firing.
    /// </summary>
    private bool canPlaceEnemies = false;

    /// <summary>
    /// Selects which list GetEnemyTypeToAdd draws from; the pool always holds enemies from both
    /// lists.
    /// </summary>
    private bool isInCave = false;

    void Start () {
    }

    /// <summary>
    /// Cancels the repeating placement along with every other pending invoke on this component.
    /// </summary>
    void OnDestroy() {
        StopGeneration();
    }

    /// <summary>
    /// Instantiates maxCount copies of every land and cave entry, each reset, with components off
    /// and inactive, under enemyPool. Land counts {3, 2} and cave {4} give 9 pooled enemies. They
    /// are reused rather than destroyed, except extras in ReduceEnemies.
    /// </summary>
    void GenerateAllEnemies() {

        for (int i = 0; i < enemiesData.Length; i++) {

            var data = enemiesData[i];

            for (int c = 0; c < data.maxCount; c++) {

                Enemy newEnemy = Instantiate<Enemy>(data.prefab);
                newEnemy.Reset();
                newEnemy.EnableComponents(false, false);
                newEnemy.gameObject.SetActive(false);
                enemyList.Add(newEnemy);

                newEnemy.transform.parent = enemyPool;
            }
        }

        for (int i = 0; i < caveEnemiesData.Length; i++)
        {

            var data = caveEnemiesData[i];

            for (int c = 0; c < data.maxCount; c++)
            {

                Enemy newEnemy = Instantiate<Enemy>(data.prefab);
                newEnemy.Reset();
                newEnemy.EnableComponents(false, false);
                newEnemy.gameObject.SetActive(false);
                enemyList.Add(newEnemy);

                newEnemy.transform.parent = enemyPool;
            }
        }
    }

    /// <summary>
    /// Searches the pool for a free enemy of the picked type that is not reserved as a
    /// collider-trigger enemy; when none is found it asks for a different type and retries. Returns
    /// null once GetEnemyTypeToAdd gives kEnemyNone or after four passes.
    /// </summary>
    Enemy GetEnemyToAdd() {
		
        Enemy newEnemy = null;
        var initialEnemyTypeToAdd = GetEnemyTypeToAdd(Constants.EnemyType.kEnemyNone);
        var isSearching = true;

        int loops = 0;

        do {
			
            for (int i = 0; i < enemyList.Count; i++) {
				
                if (enemyList[i].IsFree() && enemyList[i].Type == initialEnemyTypeToAdd && !enemyList[i].isColliderTriggerEnemy)
                {
                    newEnemy = enemyList[i];
                    break;
                }
            }

            if (newEnemy != null) {
                isSearching = false;
            } else {
                //couldnt find that particular type
                initialEnemyTypeToAdd = GetEnemyTypeToAdd(initialEnemyTypeToAdd);

                if (initialEnemyTypeToAdd == Constants.EnemyType.kEnemyNone) {
                    newEnemy = null;
                    isSearching = false;


                }
            }

            loops++;
            if (loops > 3 && isSearching) {

                newEnemy = null;
                break;
            }
			
        } while (isSearching);

        return newEnemy;
    }

    /// <summary>
    /// Weighted random type: pick runs from 1 to maxEnemies and the walk returns the first entry
    /// whose running maxCount sum reaches it. With land counts {3, 2}, picks 1 to 3 give the first
    /// type and 4 to 5 the second. Because maxEnemies also includes the other list, a pick above
    /// this list's total leaves kEnemyNone. The draw repeats while the result equals oldType, and
    /// after four passes kEnemyNone is returned.
    /// </summary>
    Constants.EnemyType GetEnemyTypeToAdd(Constants.EnemyType oldType) {


        var type = Constants.EnemyType.kEnemyNone;

        int loops = 0;

        do {
            //pick a random type
            int pick = Random.Range(0, maxEnemies) + 1;

            int sum = 0;

            if (isInCave) {
                for (int i = 0; i < caveEnemiesData.Length; i++) {
                    var data = caveEnemiesData[i];
                    sum += data.maxCount;

                    if (pick <= sum) {
                        type = data.prefab.type;
                        break;
                    }
                }

            } else {
                

                for (int i = 0; i < enemiesData.Length; i++) {
                    var data = enemiesData[i];
                    sum += data.maxCount;

                    if (pick <= sum) {
                        type = data.prefab.type;
                        break;
                    }
                }
            }

            
            loops++;
            if (loops > 3) {
                type = Constants.EnemyType.kEnemyNone;
                break;
            }
        } while (type == oldType);

        return type;
		
    }

    void PlaceRegularEnemies() {
        PlaceEnemies(false, -1);
    }


    /// <summary>
    /// Does nothing before Init, while placement is paused, or at the cap. Far from the cap
    /// (difference over 5) with no explicit count it places 3 to 5, since Random.Range(2, 5) gives
    /// 2 to 4 plus one. Within 5 of the cap it places one; otherwise it places maxEnemiesToPlace.
    /// </summary>
    void PlaceEnemies(bool areInitialOnes, int maxEnemiesToPlace = -1) {


        if (canPlaceEnemies) {

            // Recomputed each time so the cap follows any change to the lists' maxCount values.
            CalculateMaxEnemies();

            if (totalEnemies < maxEnemies) {

                int numberOfEnemiesToPlace = 0;
                int difference = maxEnemies - totalEnemies;
				

                if (maxEnemiesToPlace == -1 && difference > 5) {
                    numberOfEnemiesToPlace = Random.Range(2, 5) + 1;

				
                } else if (difference <= 5) {
                    numberOfEnemiesToPlace = 1;
				
                } else {
                    numberOfEnemiesToPlace = maxEnemiesToPlace;
				
                }


                // Slot directions relative to the player are behind, left and right. The fourth
                // and fifth slots repeat right and left, shifted 35 to 69 world units on x and
                // back on z, so they sit apart from the plain left and right slots.
                Vector3[] dirs = new Vector3[numberOfEnemiesToPlace];
                Vector2[] addVectors = new Vector2[numberOfEnemiesToPlace];

				
                dirs[0] = Vector3.back;
                addVectors[0] = Vector2.zero;

                if (numberOfEnemiesToPlace > 1) {
                    dirs[1] = Vector3.left;
                    addVectors[1] = Vector2.zero;
				
                }

                if (numberOfEnemiesToPlace > 2) {
                    dirs[2] = Vector3.right;
                    addVectors[2] = Vector2.zero;
				
                }

                if (numberOfEnemiesToPlace > 3) {
                    dirs[3] = Vector3.right;
                    var randomAddVector = GetXAndZRandomAddValues(areInitialOnes);
                    addVectors[3] = new Vector2(randomAddVector.x, -randomAddVector.y);
				
                }

                if (numberOfEnemiesToPlace > 4) {
                    dirs[4] = Vector3.left;
                    var randomAddVector = GetXAndZRandomAddValues(areInitialOnes);
                    addVectors[4] = new Vector2(-randomAddVector.x, -randomAddVector.y);
                }

                for (int i = 0; i < numberOfEnemiesToPlace; i++) {

                    if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
                        // Battles mode takes pool entries in order instead of picking at random; one
                        // already out, or kept for a collider trigger, is left and a free one found.
                        AddEnemy(dirs[i], areInitialOnes, addVectors[i], enemyList[i].IsFree() && !enemyList[i].isColliderTriggerEnemy ? enemyList[i] : null);
                    } else {
                        AddEnemy(dirs[i], areInitialOnes, addVectors[i], null);
                    }

				

                }

            }
        }

    }

    /// <summary>
    /// Distance from the player along the slot: (placementDifference + 5..19) × 2.5, with another
    /// 5..19 subtracted first for initial placements. With placementDifference 20 and draws of 10
    /// and 7, a regular enemy sits 75 away and an initial one 57.5.
    /// </summary>
    float GetAddValue(bool areInitialOnes) {
        var addValue = placementDifference;
        addValue += Random.Range(5, 20);

        if (areInitialOnes) {
            addValue -= Random.Range(5, 20);
        }

        addValue *= 2.5f;


        return addValue;
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so each value is 35 to 69.
    /// </summary>
    Vector2 GetXAndZRandomAddValues(bool areInitialOnes) {

        int randAddX = Random.Range(35, 70);

        int randAddZ = Random.Range(35, 70);

        return new Vector2(randAddX, randAddZ);
		
    }

    /// <summary>
    /// A null enemy is drawn from the pool instead; if the pool has none free, the call does
    /// nothing.
    /// </summary>
    void AddEnemy(Vector3 dir, bool areInitialOnes, Vector2 addVector, Enemy enemy) {


        if (enemy == null) {
            enemy = GetEnemyToAdd();
        }

        if (enemy != null) {

            // Only an enemy actually placed counts towards the total.
            totalEnemies++;

            FamilyMember mateToAttack = null;



            if (GameController.SharedController().CanAttackMate && enemy.canAttack && mateToAttack != null) {

                float dist = Vector3.Distance(GameController.SharedController().player.transform.position, mateToAttack.transform.position);

                if (dist > 75.0f) {
                    GameController.SharedController().CanAttackMate = false;

                } else {
                    mateToAttack = null; //attack player
                }

            }


            Vector3 initialPos = Vector3.zero;
            if (mateToAttack == null) {
                // The slot direction goes through the player's transform, so back means behind the
                // player as it faces now.
                initialPos = GameController.SharedController().player.transform.TransformPoint(dir * GetAddValue(areInitialOnes));
            } else {

                initialPos = mateToAttack.transform.TransformPoint(dir * GetAddValue(areInitialOnes));
                GameController.SharedController().ShowMateAttackText();
            }

            //add some more difference
            initialPos.x += addVector.x;
            initialPos.z += addVector.y;

            // Height is set to 200 whatever the player's own height.
            initialPos.y = 200;
            enemy.transform.position = initialPos;
            enemy.gameObject.SetActive(true);

			
            // Init runs only after the enemy is positioned and activated.
            enemy.Init(mateToAttack);


            if (mateToAttack != null) {
                enemy.Provoked(GameController.SharedController().player, false);
                mateToAttack.RegisterDelegate();
            }

        }
    }

    /// <summary>
    /// Places the enemy a fixed 30 units along dir and leaves totalEnemies unchanged.
    /// </summary>
    void AddColliderDefinedEnemy(Vector3 dir, Enemy enemy) {


        if (enemy == null)
        {
            enemy = GetEnemyToAdd();
        }

        if (enemy != null)
        {

            //add it some distance away from player, so when player presses trigger button, it takes a while for enemy to reach him
            Vector3 initialPos = GameController.SharedController().player.transform.TransformPoint(dir * 30);
            initialPos.y = 200;
            enemy.transform.position = initialPos;
            enemy.gameObject.SetActive(true);
            enemy.Init(null);
        }
    }

    /// <summary>
    /// Builds a formation on one side of the player chosen by randomDir: 0 to 4 behind, 5 to 9
    /// left, 10 to 14 right. It uses the parent type's prefab (the last matching entry in
    /// enemiesData, null if none) and copies of the first enemiesData prefab as extras. Three
    /// members are always placed and a fourth only when extraCount is over 1. These are new
    /// instances outside the pool count.
    /// </summary>
    private void AddSpecialEnemy(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType)
    {

        Enemy parentPrefab = null;
        foreach (EnemyData data in enemiesData) {
            if (data.prefab.type == parentType) {
                parentPrefab = data.prefab;
            }
        }

        bool twoExtras = extraCount > 1;

        var randomDir = Random.Range(0, 15);

        Vector3 firstExtraDir = Vector3.zero;
        Vector3 parentExtraDir = Vector3.zero;

        Vector3 secondExtraDir = Vector3.zero;
        Vector3 secondExtraParentDir = Vector3.zero;

        // Spreads the members sideways: with unit player scale and diff 100, the extras sit 4
        // units either side of the parent and the fourth slot 6 units out.
        float addValue = 0.04f;

        if (randomDir < 5)
        {
            firstExtraDir = new Vector3(-addValue, 0, -1);
            parentExtraDir = new Vector3(0, 0, -1);
            secondExtraDir = new Vector3(addValue, 0, -1);
            secondExtraParentDir = new Vector3(addValue * 1.5f, 0, -1);
        }
        else if (randomDir < 10)
        {
            firstExtraDir = new Vector3(-1, 0, -addValue);
            parentExtraDir = new Vector3(-1, 0, 0);
            secondExtraDir = new Vector3(-1, 0, addValue);
            secondExtraParentDir = new Vector3(-1, 0, addValue * 1.5f);
        }
        else if (randomDir < 15)
        {
            firstExtraDir = new Vector3(1, 0, -addValue);
            parentExtraDir = new Vector3(1, 0, 0);
            secondExtraDir = new Vector3(1, 0, addValue);
            secondExtraParentDir = new Vector3(1, 0, addValue * 1.5f);
        }

        float diff = GetAddValue(false) + 30;

        var randomVect = GetXAndZRandomAddValues(false);
        Vector3 extraPos = GameController.SharedController().player.transform.TransformPoint(firstExtraDir * diff);
        Vector3 parentPos = GameController.SharedController().player.transform.TransformPoint(parentExtraDir * diff);
        Vector3 secondExtraPos = GameController.SharedController().player.transform.TransformPoint(secondExtraDir * diff);
        Vector3 secondParentPos = GameController.SharedController().player.transform.TransformPoint(secondExtraParentDir * diff);

        // The same random offset goes on every member so the formation keeps its shape.
        extraPos.x += randomVect.x;
        extraPos.z += randomVect.y;
        parentPos.x += randomVect.x;
        parentPos.z += randomVect.y;
        secondExtraPos.x += randomVect.x;
        secondExtraPos.z += randomVect.y;
        secondParentPos.x += randomVect.x;
        secondParentPos.z += randomVect.y;

        AddSpecialEnemy(enemiesData[0].prefab, extraPos);
        AddSpecialEnemy(parentPrefab, parentPos);

        AddSpecialEnemy(enemiesData[0].prefab, secondExtraPos);
        if (twoExtras)
        {
            AddSpecialEnemy(enemiesData[0].prefab, secondParentPos);
        }
    }

    /// <summary>
    /// Creates a fresh instance rather than taking a pooled one, adds it to enemyList so it is
    /// tracked, then places, activates and inits it.
    /// </summary>
    private void AddSpecialEnemy(Enemy prefab, Vector3 pos)
    {
        Enemy newEnemy = Instantiate<Enemy>(prefab);
        newEnemy.Reset();

        newEnemy.transform.position = pos;
        newEnemy.gameObject.SetActive(true);
        enemyList.Add(newEnemy);

        newEnemy.transform.parent = enemyPool;

        newEnemy.Init(null);
    }

    /// <summary>
    /// Sums both lists, so the cap covers land and cave enemies together even though only one list
    /// is drawn from at a time.
    /// </summary>
    void CalculateMaxEnemies() {

        maxEnemies = 0;
        for (int i = 0; i < enemiesData.Length; i++) {
            maxEnemies += enemiesData[i].maxCount;
        }

        for (int i = 0; i < caveEnemiesData.Length; i++)
        {
            maxEnemies += caveEnemiesData[i].maxCount;
        }
    }

    /// <summary>
    /// Must run before any placement: it allows placement and builds the list, pool and timer. When
    /// random bosses are allowed, boss entries are appended to both the land and the cave list
    /// before summing and instantiating, so bosses count toward the cap and get pooled copies for
    /// each list.
    /// </summary>
    public void Init() {

        canPlaceEnemies = true;

        if (Controller.CanAddRandomBosses())
        {

            EnemyData[] content = new EnemyData[enemiesData.Length + bossEnemyData.Length];

            int index = 0;

            for (int i = 0; i < enemiesData.Length; i++) {
                content[index] = enemiesData[i];
                index++;
            }

            for (int i = 0; i < bossEnemyData.Length; i++) {
                content[index] = bossEnemyData[i];
                index++;
            }

            enemiesData = content;

            EnemyData[] caveContent = new EnemyData[caveEnemiesData.Length + bossEnemyData.Length];

            index = 0;
            for (int i = 0; i < caveEnemiesData.Length; i++)
            {
                caveContent[index] = caveEnemiesData[i];
                index++;
            }

            for (int i = 0; i < bossEnemyData.Length; i++)
            {
                caveContent[index] = bossEnemyData[i];
                index++;
            }

            caveEnemiesData = caveContent;
        }

        // Moves the pool up to the parent of this object's root, so pooled enemies are no longer
        // in this object's hierarchy.
        enemyPool.transform.parent = transform.root.parent;

        CalculateMaxEnemies();

        totalEnemies = 0;

        enemyList = new List<Enemy>();


        GenerateAllEnemies();

        SetEnemyPlacementForLand();

    }

    public void SetEnemyPlacementForWater() {

        SetEnemyPlacementInterval(30.0f);
    }

    public void SetEnemyPlacementForLand() {
        SetEnemyPlacementInterval(30.0f);
    }

    /// <summary>
    /// Cancelling first means repeated calls replace the timer instead of stacking; the first
    /// placement comes one full interval later.
    /// </summary>
    void SetEnemyPlacementInterval(float time) {

        CancelInvoke("PlaceRegularEnemies");
        InvokeRepeating("PlaceRegularEnemies", time, time);
    }

    /// <summary>
    /// Always lowers the count; extras (extra not kExtraNone) are also taken off the list and
    /// destroyed, while regular enemies stay pooled for reuse.
    /// </summary>
    public void ReduceEnemies(Enemy enemy) {

        totalEnemies -= 1;

        if (enemy.extra == Constants.ExtraType.kExtraNone) {

            return;
        }

        if (enemyList.Contains(enemy)) {
            enemyList.Remove(enemy);
            Destroy(enemy.gameObject);
        }
    }

    /// <summary>
    /// Registers an enemy created elsewhere, once only; ignored before Init builds the list.
    /// </summary>
    public void AddEnemy(Enemy enemy) {

        if (enemyList != null && !enemyList.Contains(enemy)) {
            enemyList.Add(enemy);
        }
    }

    public void StopGeneration() {

        // CancelInvoke with no arguments stops every pending invoke on this component, placement
        // included.
        CancelInvoke();
    }

    /// <summary>
    /// Returns an empty array before Init.
    /// </summary>
    public Enemy[] GetProvokedEnemies() {

        List<Enemy> provokedEnemies = new List<Enemy>();

        if (enemyList != null) {
            foreach (var item in enemyList) {
                if (item.IsProvoked()) {
                    provokedEnemies.Add(item);
                }
            }
        }
        

        return provokedEnemies.ToArray();
    }

    public bool CanPlaceEnemies {
        set {
            canPlaceEnemies = value;
        }
    }

    public bool IsInCave
    {
        set
        {
            isInCave = value;
        }
    }
}

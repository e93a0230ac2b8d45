/*
 * Spawns four colours of enemies at random child positions of this object, each colour with its
 * own queued count, cooldown and escalation timer. Start collects the child spawn points and
 * launches SpawnInitialWave, which spawns each colour's starting count in turn and then zeroes the
 * counts. Each frame, CheckSpawnEnemy spends queued counts as cooldowns expire, while Update's
 * escalation timers queue one more of each colour and halve its maximum cooldown. Every spawned
 * instance is kept in a per-colour list so KillAllEnemies can reach it. Other scripts can queue
 * extra enemies through the Increase methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

    /// <summary>
    /// Filled in Start from the direct children of this object, in child order. Every spawn method
    /// indexes into it, so the object needs at least one child before anything spawns.
    /// </summary>
    private GameObject[] mySpawnLocations;
    public GameObject redEnemyPrefab;
    public GameObject redRagerPrefab;
    /// <summary>
    /// Seconds left before the next red spawn. It only counts down while redCurrentAmount is above
    /// zero.
    /// </summary>
    private float redCurrentCooldown;
    public float redMinCooldown = 4;
    public float redMaxCooldown = 10;
    /// <summary>
    /// Number of red enemies still queued. It is a float, so Random.Range can give a fractional
    /// start such as 2.3.
    /// </summary>
    private float redCurrentAmount;
    public float redMinAmount = 1;
    public float redMaxAmount = 3;
    private float redRagerCurrentAmount;
    /// <summary>
    /// Seconds until the next red escalation step. It is reset to redCountIncreasementTimerMax each
    /// time it fires.
    /// </summary>
    private float redCountIncreasementTimer;
    public float redCountIncreasementTimerMax = 40;

    /// <summary>
    /// The blue, purple and green fields below mirror the red ones, with their own default ranges
    /// and intervals.
    /// </summary>
    public GameObject blueEnemyPrefab;
    public GameObject blueRagerPrefab;
    private float blueCurrentCooldown;
    public float blueMinCooldown = 2;
    public float blueMaxCooldown = 5;
    private float blueCurrentAmount;
    public float blueMinAmount = 3;
    public float blueMaxAmount = 5;
    private float blueRagerCurrentAmount;
    private float blueCountIncreasementTimer;
    public float blueCountIncreasementTimerMax = 20;

    public GameObject purpleEnemyPrefab;
    public GameObject purpleRagerPrefab;
    private float purpleCurrentCooldown;
    public float purpleMinCooldown = 3;
    public float purpleMaxCooldown = 6;
    private float purpleCurrentAmount;
    public float purpleMinAmount = 1;
    public float purpleMaxAmount = 4;
    private float purpleRagerCurrentAmount;
    private float purpleCountIncreasementTimer;
    public float purpleCountIncreasementTimerMax = 30;

    public GameObject greenEnemyPrefab;
    public GameObject greenRagerPrefab;
    private float greenCurrentCooldown;
    public float greenMinCooldown = 4;
    public float greenMaxCooldown = 8;
    private float greenCurrentAmount;
    public float greenMinAmount = 2;
    public float greenMaxAmount = 4;
    private float greenRagerCurrentAmount;
    private float greenCountIncreasementTimer;
    public float greenCountIncreasementTimerMax = 25;

    public GameObject portalToSpawn;

    /// <summary>
    /// Each instance this spawner creates is appended here by colour and never removed, so
    /// destroyed enemies stay in the list as entries that compare equal to null.
    /// </summary>
    private List<GameObject> redEnemies;
    private List<GameObject> blueEnemies;
    private List<GameObject> purpleEnemies;
    private List<GameObject> greenEnemies;



    // Use this for initialization
    void Start () {
        // The lists must exist before the initial wave starts, because every spawn appends to
        // them.
        redEnemies = new List<GameObject>();
        blueEnemies = new List<GameObject>();
        purpleEnemies = new List<GameObject>();
        greenEnemies = new List<GameObject>();
        // Float Random.Range includes both bounds, so with the defaults the first red spawn is due
        // 4 to 10 seconds in.
        redCurrentCooldown = Random.Range(redMinCooldown, redMaxCooldown);
        redCurrentAmount = Random.Range(redMinAmount, redMaxAmount);
        redCountIncreasementTimer = redCountIncreasementTimerMax;

        blueCurrentCooldown = Random.Range(blueMinCooldown, blueMaxCooldown);
        blueCurrentAmount = Random.Range(blueMinAmount, blueMaxAmount);
        blueCountIncreasementTimer = blueCountIncreasementTimerMax;

        purpleCurrentCooldown = Random.Range(purpleMinCooldown, purpleMaxCooldown);
        purpleCurrentAmount = Random.Range(purpleMinAmount, purpleMaxAmount);
        purpleCountIncreasementTimer = purpleCountIncreasementTimerMax;

        greenCurrentCooldown = Random.Range(greenMinCooldown, greenMaxCooldown);
        greenCurrentAmount = Random.Range(greenMinAmount, greenMaxAmount);
        greenCountIncreasementTimer = greenCountIncreasementTimerMax;

        // Spawn points are the children as they exist at Start; children added later are not
        // picked up.
        int myChildCount = transform.childCount;
        mySpawnLocations = new GameObject[myChildCount];
        for(int i = 0; i < myChildCount; i++)
        {
            mySpawnLocations[i] = transform.GetChild(i).gameObject;
        }

        // The coroutine's first spawn runs inside this call, so the spawn locations and lists must
        // already be set up at this point.
        StartCoroutine(SpawnInitialWave());
	}
	
	// Update is called once per frame
	void Update () {
        // CheckSpawnEnemy runs before escalation, so an amount raised this frame is first spent on
        // the next frame.
        CheckSpawnEnemy();

        // When the timer expires, one more red enemy is queued and the top of the cooldown range
        // halves. For example, redMaxCooldown goes 10 → 5 → 2.5 after 40 s and 80 s. The timer
        // restarts at full rather than carrying over the overshoot.
        redCountIncreasementTimer -= Time.deltaTime;
        if(redCountIncreasementTimer <= 0)
        {
            redCurrentAmount++;
            redCountIncreasementTimer = redCountIncreasementTimerMax;
            redMaxCooldown /= 2.0f;
        }
        // Blue, purple and green escalate the same way, on 20, 30 and 25 second intervals by
        // default.
        blueCountIncreasementTimer -= Time.deltaTime;
        if(blueCountIncreasementTimer <= 0)
        {
            blueCurrentAmount++;
            blueCountIncreasementTimer = blueCountIncreasementTimerMax;
            blueMaxCooldown /= 2.0f;
        }
        purpleCountIncreasementTimer -= Time.deltaTime;
        if(purpleCountIncreasementTimer <= 0)
        {
            purpleCurrentAmount++;
            purpleCountIncreasementTimer = purpleCountIncreasementTimerMax;
            purpleMaxCooldown /= 2.0f;
        }
        greenCountIncreasementTimer -= Time.deltaTime;
        if(greenCountIncreasementTimer <= 0)
        {
            greenCurrentAmount++;
            greenCountIncreasementTimer = greenCountIncreasementTimerMax;
            greenMaxCooldown /= 2.0f;
        }
    }

    /// <summary>
    /// Walks all four colour lists. The null check skips enemies that are already destroyed, since
    /// destroyed Unity objects compare equal to null. Each remaining enemy has its Animator enabled
    /// before HealthScript.KillImmediately is called. DoorLaserCloseOnTrigger calls this just
    /// before destroying the spawner object.
    /// </summary>
    public void KillAllEnemies()
    {
        for(int i = 0; i < redEnemies.Count; i++)
        {
            if(redEnemies[i] != null)
            {
                redEnemies[i].GetComponent<Animator>().enabled = true;
                redEnemies[i].GetComponent<HealthScript>().KillImmediately();
            }
        }
        for (int i = 0; i < blueEnemies.Count; i++)
        {
            if (blueEnemies[i] != null)
            {
                blueEnemies[i].GetComponent<Animator>().enabled = true;
                blueEnemies[i].GetComponent<HealthScript>().KillImmediately();
            }
        }
        for (int i = 0; i < purpleEnemies.Count; i++)
        {
            if (purpleEnemies[i] != null)
            {
                purpleEnemies[i].GetComponent<Animator>().enabled = true;
                purpleEnemies[i].GetComponent<HealthScript>().KillImmediately();
            }
        }
        for (int i = 0; i < greenEnemies.Count; i++)
        {
            if (greenEnemies[i] != null)
            {
                greenEnemies[i].GetComponent<Animator>().enabled = true;
                greenEnemies[i].GetComponent<HealthScript>().KillImmediately();
            }
        }

    }

    /// <summary>
    /// Each colour is handled independently, so one frame can spawn up to four enemies but at most
    /// one per colour. A colour's cooldown stays frozen while its amount is zero or below. The
    /// spawn methods restart the cooldown and use up the queued count.
    /// </summary>
    private void CheckSpawnEnemy()
    {
        if (redCurrentAmount > 0)
        {
            redCurrentCooldown -= Time.deltaTime;
            if(redCurrentCooldown <= 0)
            {
                SpawnRedEnemy();
            }
        }
        if(blueCurrentAmount > 0)
        {
            blueCurrentCooldown -= Time.deltaTime;
            if (blueCurrentCooldown <= 0)
            {
                SpawnBlueEnemy();
            }
        }
        if (purpleCurrentAmount > 0)
        {
            purpleCurrentCooldown -= Time.deltaTime;
            if (purpleCurrentCooldown <= 0)
            {
                SpawnPurpleEnemy();
            }
        }
        if (greenCurrentAmount > 0)
        {
            greenCurrentCooldown -= Time.deltaTime;
            if (greenCurrentCooldown <= 0)
            {
                SpawnGreenEnemy();
            }
        }
    }

    /// <summary>
    /// Spawns each colour's starting count in order, red first, with a short pause between spawns.
    /// The count is copied to tmp before each loop because every spawn decrements the live value.
    /// Comparing an int index with that float rounds a fractional count up: 2.3 gives spawns at i =
    /// 0, 1 and 2.
    /// </summary>
    private IEnumerator SpawnInitialWave()
    {
        float tmp = redCurrentAmount;
        for (int i = 0; i < tmp; i++)
        {
            SpawnRedEnemy();
            yield return new WaitForSeconds(.2f);
        }
        // Zeroing discards whatever the decrements left (2.3 − 3 = −0.7). After the wave, red only
        // spawns again once escalation or IncreaseRedAmount lifts the amount above zero.
        redCurrentAmount = 0;

        // Update keeps running during the wave, so a colour whose cooldown expires before its turn
        // here may already have spent part of its count. The value read here is then smaller.
        tmp = blueCurrentAmount;
        for (int i = 0; i < tmp; i++)
        {
            SpawnBlueEnemy();
            yield return new WaitForSeconds(.3f);
        }
        blueCurrentAmount = 0;

        tmp = purpleCurrentAmount;
        for (int i = 0; i < tmp; i++)
        {
            SpawnPurpleEnemy();
            yield return new WaitForSeconds(.2f);
        }
        purpleCurrentAmount = 0;

        tmp = greenCurrentAmount;
        for (int i = 0; i < tmp; i++)
        {
            SpawnGreenEnemy();
            yield return new WaitForSeconds(.2f);
        }
        greenCurrentAmount = 0;
    }

    /// <summary>
    /// Picks a spawn point with integer Random.Range, whose upper bound is exclusive, so the index
    /// stays within 0 to Length − 1. A portal object and the enemy are both created at that
    /// position.
    /// </summary>
    public void SpawnRedEnemy()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(redEnemyPrefab, tmpPos, Quaternion.identity);
        // Gives the enemy's HealthScript this spawner and the colour name.
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Red");

        // Every spawn restarts the colour's cooldown from the current min/max range and uses up
        // one queued enemy.
        redCurrentCooldown = Random.Range(redMinCooldown, redMaxCooldown);
        redCurrentAmount--;

        // The integer range yields only 0 or 1, so Left and Right are each chosen about half the
        // time.
        int roll = Random.Range(0, 2);
        if (roll == 0)
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Left;
        }
        else
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Right;
        }
        // Recorded so KillAllEnemies can reach it later.
        redEnemies.Add(myInstance);
    }

    /// <summary>
    /// Same steps as SpawnRedEnemy, using the blue prefab, cooldown range and list.
    /// </summary>
    public void SpawnBlueEnemy()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(blueEnemyPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Blue");

        blueCurrentCooldown = Random.Range(blueMinCooldown, blueMaxCooldown);
        blueCurrentAmount--;

        int roll = Random.Range(0, 2);
        if (roll == 0)
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Left;
        }
        else
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Right;
        }
        blueEnemies.Add(myInstance);
    }

    /// <summary>
    /// Same steps as SpawnRedEnemy, using the purple prefab, cooldown range and list.
    /// </summary>
    public void SpawnPurpleEnemy()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(purpleEnemyPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Purple");

        purpleCurrentCooldown = Random.Range(purpleMinCooldown, purpleMaxCooldown);
        purpleCurrentAmount--;

        int roll = Random.Range(0, 2);
        if(roll == 0)
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Left;
        } else
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Right;
        }
        purpleEnemies.Add(myInstance);
    }

    /// <summary>
    /// Unlike the other colours, a green enemy keeps whatever move direction its prefab starts
    /// with.
    /// </summary>
    public void SpawnGreenEnemy()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(greenEnemyPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Green");

        greenCurrentCooldown = Random.Range(greenMinCooldown, greenMaxCooldown);
        greenCurrentAmount--;
        greenEnemies.Add(myInstance);
    }


    /// <summary>
    /// Spawns a red rager the same way as a red enemy and restarts the red cooldown. It leaves
    /// redCurrentAmount unchanged, so it does not use up a queued spawn. The rager still joins
    /// redEnemies, so KillAllEnemies reaches it.
    /// </summary>
    public void SpawnRedRager()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(redRagerPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Red");

        redCurrentCooldown = Random.Range(redMinCooldown, redMaxCooldown);

        int roll = Random.Range(0, 2);
        if (roll == 0)
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Left;
        }
        else
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Right;
        }
        redEnemies.Add(myInstance);
    }

    /// <summary>
    /// Same as SpawnRedRager, but with the blue prefab, cooldown and list.
    /// </summary>
    public void SpawnBlueRager()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(blueRagerPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Blue");

        blueCurrentCooldown = Random.Range(blueMinCooldown, blueMaxCooldown);

        int roll = Random.Range(0, 2);
        if (roll == 0)
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Left;
        }
        else
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Right;
        }
        blueEnemies.Add(myInstance);
    }

    public void SpawnPurpleRager()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(purpleRagerPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Purple");

        purpleCurrentCooldown = Random.Range(purpleMinCooldown, purpleMaxCooldown);

        int roll = Random.Range(0, 2);
        if (roll == 0)
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Left;
        }
        else
        {
            myInstance.GetComponent<EnemyMovementScript>().currentMoveDirection = EnemyMovementScript.MoveState.Right;
        }
        purpleEnemies.Add(myInstance);
    }

    /// <summary>
    /// Same as the other rager spawns, but like SpawnGreenEnemy it sets no move direction.
    /// </summary>
    public void SpawnGreenRager()
    {
        int tmp = Random.Range(0, mySpawnLocations.Length);
        Vector3 tmpPos = mySpawnLocations[tmp].transform.position;
        Instantiate(portalToSpawn, tmpPos, Quaternion.identity);
        GameObject myInstance = Instantiate(greenRagerPrefab, tmpPos, Quaternion.identity);
        myInstance.GetComponent<HealthScript>().SetSpawnObject(this, "Green");

        greenCurrentCooldown = Random.Range(greenMinCooldown, greenMaxCooldown);
        greenEnemies.Add(myInstance);
    }

    /// <summary>
    /// Queues one more red enemy; CheckSpawnEnemy spawns it once the red cooldown runs out.
    /// </summary>
    public void IncreaseRedAmount()
    {
        redCurrentAmount++;
    }

    public void IncreaseBlueAmount()
    {
        blueCurrentAmount++;
    }

    public void IncreasePurpleAmount()
    {
        purpleCurrentAmount++;
    }

    public void IncreaseGreenAmount()
    {
        greenCurrentAmount++;
    }

    public void IncreaseRedRagerAmount()
    {
        redRagerCurrentAmount++;
    }

    public void IncreaseBlueRagerAmount()
    {
        blueRagerCurrentAmount++;
    }

    public void IncreasePurpleRagerAmount()
    {
        purpleRagerCurrentAmount++;
    }

    public void IncreaseGreenRagerAmount()
    {
        greenRagerCurrentAmount++;
    }

}

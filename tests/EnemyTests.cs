/*
 * Builds small scenes in code and checks spawning, wave growth, wall turning, death areas, door
 * closing, sheep jumping, flying waypoints, water and rat holes. Arena lays a floor between two
 * walls on the wall layer and returns a tagged player. Spawner wires an EnemySpawner to enemy
 * prefabs made by EnemyPrefab. Each prefab carries a wall feeler that sees only the wall layer, a
 * rage trigger, and health and movement components. Count tells colours apart by the "(Clone)"
 * suffix Unity gives instantiated copies, so the prefab objects named "Red" and so on are never
 * counted.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Wall layer index; feelers use the mask 1 &lt;&lt; 10, which is 1024, so they react to
    /// objects on layer 10 only.
    /// </summary>
    const int Wall = 10;

    /// <summary>
    /// Direction defaults to Left; only the Green prefab and the sheep pass Right.
    /// </summary>
    static GameObject EnemyPrefab(string name, EnemyMovementScript.MoveState direction = EnemyMovementScript.MoveState.Left)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.tag = "Enemy";
        prefab.layer = Shootable;
        GameObject feeler = Make("WallFeeler", 0, 0, prefab.transform);
        // Being a trigger, the 1.2-wide feeler box detects walls without blocking the enemy's own
        // movement.
        Add<BoxCollider>(feeler, b => { b.isTrigger = true; b.size = new Vector3(1.2f, 0.5f, 1); });
        Add<SwitchDirectionOnWall>(feeler, s => s.myLayerMask = 1 << Wall);
        GameObject rage = Make("RageTrigger", 0, 0, prefab.transform);
        Add<BoxCollider>(rage, b => b.isTrigger = true);
        Add<RageTriggerScript>(rage);
        Add<CharacterController>(prefab);
        Add<Animator>(prefab);
        Add<HealthScript>(prefab);
        Add<EnemyMovementScript>(prefab, m => m.currentMoveDirection = direction);
        return prefab;
    }

    /// <summary>
    /// Walls stand at x = -6 and x = 6 on the wall layer. The player sits at y 10, above the
    /// enemies' lane at y 1.
    /// </summary>
    static GameObject Arena()
    {
        Block("Floor", 0, -0.5f, 40, 1);
        Block("LeftWall", -6, 2, 1, 4).layer = Wall;
        Block("RightWall", 6, 2, 1, 4).layer = Wall;
        GameObject player = Make("Player", 0, 10);
        player.tag = "Player";
        return player;
    }

    /// <summary>
    /// Min and max are set to the same value for each colour, so a wave's size is fixed rather than
    /// drawn from a range. Spawn points sit at x = -2 and x = 2, y = 1.
    /// </summary>
    static EnemySpawner Spawner(float red = 1, float blue = 1, float purple = 1, float green = 1)
    {
        GameObject go = Make("EnemySpawner");
        go.tag = "EnemySpawner";
        Make("SpawnLeft", -2, 1, go.transform);
        Make("SpawnRight", 2, 1, go.transform);
        // Add takes a setup callback, and every prefab and amount is assigned inside it.
        return Add<EnemySpawner>(go, s =>
        {
            s.portalToSpawn = Host.Prefab("Portal");
            s.redEnemyPrefab = EnemyPrefab("Red");
            s.redRagerPrefab = EnemyPrefab("RedRager");
            s.blueEnemyPrefab = EnemyPrefab("Blue");
            s.purpleEnemyPrefab = EnemyPrefab("Purple");
            s.greenEnemyPrefab = EnemyPrefab("Green", EnemyMovementScript.MoveState.Right);
            s.redMinAmount = s.redMaxAmount = red;
            s.blueMinAmount = s.blueMaxAmount = blue;
            s.purpleMinAmount = s.purpleMaxAmount = purple;
            s.greenMinAmount = s.greenMaxAmount = green;
        });
    }

    static int Count(string name)
    {
        int n = 0;
        // Only Enemy-tagged objects are scanned, so tagged clones of other prefabs cannot inflate
        // a colour's count.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            if (enemy.name == name + "(Clone)") n++;
        return n;
    }

    [Fact]
    public void TheFirstWaveSpawnsEveryColourAndTheEnemiesWalkBetweenTheWalls()
    {
        Arena();
        // The fractional blue amount of 1.5 is expected to give two Blues, as the asserts below
        // show.
        Spawner(red: 2, blue: 1.5f, purple: 1, green: 1);
        Run(2f);
        Assert.Equal(2, Count("Red"));
        Assert.Equal(2, Count("Blue"));
        Assert.Equal(1, Count("Purple"));
        Assert.Equal(1, Count("Green"));
        // The total of 6 equals the sum of the four colour counts, so no extra Enemy-tagged object
        // exists after the first wave.
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Enemy").Length);
        GameObject green = GameObject.Find("Green(Clone)");
        // A positive x scale is the right-facing state that matches Green's prefab direction.
        Assert.True(green.transform.localScale.x > 0);
        // Green keeps its prefab's direction: right, to the wall, then back.
        Run(3f);
        // After 5 seconds in all, every enemy must stay between x = -5 and 5 and on the floor at y
        // = 1 to two decimals.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Assert.InRange(enemy.transform.position.x, -5f, 5f);
            Assert.Equal(1f, enemy.transform.position.y, 2);
        }
        // The wall feeler has reversed Green to Left, and the flipped negative scale shows it
        // turned visually too.
        Assert.Equal(EnemyMovementScript.MoveState.Left, green.GetComponent<EnemyMovementScript>().currentMoveDirection);
        Assert.True(green.transform.localScale.x < 0);
        // Walking into walls neither kills nor spawns anything.
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void EachColourGrowsByOneAfterItsTimer()
    {
        Arena();
        EnemySpawner spawner = Spawner(red: 1, blue: 0, purple: 0, green: 0);
        // With a growth timer of 3 and a cooldown fixed at 0.5, 2.9 seconds still shows one Red.
        // 3.6 seconds shows two, and 5.6 still shows two, so growth happens once per timer period.
        spawner.redCountIncreasementTimerMax = 3;
        spawner.redMinCooldown = spawner.redMaxCooldown = 0.5f;
        Run(2.9f);
        Assert.Equal(1, Count("Red"));
        Run(0.7f);
        Assert.Equal(2, Count("Red"));
        Run(2f);
        Assert.Equal(2, Count("Red"));
    }

    [Fact]
    public void AnEnemyFallingIntoADeathAreaComesBackOnceAsARager()
    {
        Arena();
        EnemySpawner spawner = Spawner(red: 1, blue: 0, purple: 0, green: 0);
        Run(0.5f);
        GameObject red = GameObject.Find("Red(Clone)");
        // The death area sits at x = 20, outside the arena, so enemies reach it only by being
        // moved there.
        GameObject deathArea = Make("DeathArea", 20, 0);
        deathArea.tag = "DeathArea";
        Add<BoxCollider>(deathArea, b => b.isTrigger = true);
        red.transform.position = deathArea.transform.position;
        Run(0.1f);
        // One tenth of a second after entering, the Red is dead and exactly one RedRager has
        // replaced it.
        Assert.True(red.GetComponent<HealthScript>().isDead);
        Assert.Equal(1, Count("RedRager"));
        Run(0.5f);
        Assert.Equal(1, Count("RedRager"));
        // A fall into a death area is expected not to count in the "RedsKilled" PlayerPrefs value.
        Assert.Equal(0, PlayerPrefs.GetInt("RedsKilled"));
        GameObject rager = GameObject.Find("RedRager(Clone)");
        // The rager is damaged and dropped into the same area, yet the count stays at 1, so no
        // second rager follows.
        rager.GetComponent<HealthScript>().ApplyDamage(1f);
        rager.transform.position = deathArea.transform.position;
        Run(0.1f);
        Assert.Equal(1, Count("RedRager"));
    }

    [Fact]
    public void ClosingTheDoorKillsTheSpawnersEnemiesAndRemovesIt()
    {
        GameObject player = Arena();
        // CharacterController is itself a Collider, giving the player something for the laser
        // trigger to detect.
        Add<CharacterController>(player);
        EnemySpawner spawner = Spawner();
        Run(2f);
        GameObject door = Make("Door", 10, 0);
        Add<Animator>(door);
        Add<AudioSource>(door);
        // The clip holds 22050 samples at 44100 Hz, which is half a second, long enough for
        // isPlaying to be true when checked.
        Add<DoorSound>(door, d => d.doorCloseSound = AudioClip.Create("close", 22050, 1, 44100, false));
        GameObject laser = Make("Laser", 10, 1, door.transform);
        Add<BoxCollider>(laser, b => b.isTrigger = true);
        Add<DoorLaserCloseOnTrigger>(laser, d => d.enemySpawner = spawner);
        player.transform.position = new Vector3(10, 1, 0);
        Run(0.1f);
        Assert.True(door.GetComponent<Animator>().GetBool("DoorActivated"));
        Assert.True(door.GetComponent<AudioSource>().isPlaying);
        // Unity's overloaded == makes a destroyed component compare equal to null.
        Assert.True(spawner == null);
        // Enemies are only marked dead at first; the check after 1.5 more seconds expects them to
        // be gone.
        Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), e => Assert.True(e.GetComponent<HealthScript>().isDead));
        Run(1.5f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void EnemiesCanStartTheWayThePlayerFacesAndSheepJump()
    {
        GameObject player = Arena();
        // A negative x scale makes the player face left. SetInitialDirectionByPlayerDirection must
        // override the sheep's Right setting, since the sheep ends below x = -1.
        player.transform.localScale = new Vector3(-1, 1, 1);
        GameObject sheepPrefab = EnemyPrefab("Sheep", EnemyMovementScript.MoveState.Right);
        Add<SetInitialDirectionByPlayerDirection>(sheepPrefab);
        Add<SheepJumpingScript>(sheepPrefab, s => s.maxCooldown = 1f);
        GameObject sheep = Object.Instantiate(sheepPrefab, new Vector3(0, 1, 0), Quaternion.identity);
        float highest = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.RunFrame();
            highest = Mathf.Max(highest, sheep.transform.position.y);
        }
        Assert.True(sheep.transform.position.x < -1f);
        // Starting from y = 1, a peak above y = 2 within 60 frames shows that a jump happened.
        Assert.True(highest > 2f);
    }

    [Fact]
    public void AFlyingEnemyLoopsThroughItsWaypoints()
    {
        GameObject path = Make("Path");
        Make("A", 0, 5, path.transform);
        Make("B", 4, 5, path.transform);
        Make("C", 4, 8, path.transform);
        ObstacleWaypoints waypoints = Add<ObstacleWaypoints>(path);
        GameObject ufo = Make("Ufo", 0, 5);
        Add<EnemyFlyingScript>(ufo, f => { f.waypoints = waypoints; f.speed = 4; });
        // At speed 4 for 1.05 seconds the UFO covers 4.2 units: 4 to B at (4, 5), then 0.2 up
        // towards C, hence (4, 5.2).
        Run(1.05f);
        Assert.Equal(4f, ufo.transform.position.x, 2);
        Assert.Equal(5.2f, ufo.transform.position.y, 2);
        // On through C (4, 8) and back to A (0, 5), then towards B again.
        Run(2f);
        Assert.InRange(ufo.transform.position.x, 0.1f, 0.4f);
        Assert.Equal(5f, ufo.transform.position.y, 2);
    }

    [Fact]
    public void WaterKillsAndStopsEnemiesAndRats()
    {
        Arena();
        // The water box spans x -5 to -3. The enemy starts at x = 0 walking left, and the rat
        // starts at x = -1.
        GameObject water = Make("Water", -4, 0.5f);
        Add<SpriteRenderer>(water);
        Add<BoxCollider>(water, b => { b.isTrigger = true; b.size = new Vector3(2, 1, 1); });
        Add<WaterScript>(water);
        GameObject enemy = Object.Instantiate(EnemyPrefab("Red"), new Vector3(0, 1, 0), Quaternion.identity);
        GameObject rat = Host.Prefab("Rat");
        Add<CharacterController>(rat);
        Add<RatMovementScript>(rat);
        rat = Object.Instantiate(rat, new Vector3(-1, 1, 0), Quaternion.identity);
        Run(2f);
        Assert.Equal("Water", water.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.True(enemy.GetComponent<HealthScript>().isDead);
        float enemyX = enemy.transform.position.x, ratX = rat.transform.position.x;
        Assert.InRange(ratX, -5.5f, -2.5f);
        // After another half second the rat must not have moved at all, so water stops rats rather
        // than killing them.
        Run(0.5f);
        Assert.Equal(ratX, rat.transform.position.x);
        // The enemy may already be destroyed, which Unity's == reports as null; otherwise it must
        // be frozen in place.
        Assert.True(enemy == null || enemy.transform.position.x == enemyX);
    }

    [Fact]
    public void ARatHoleLetsOutRatsOnceWhenThePlayerComes()
    {
        GameObject player = Arena();
        Add<CharacterController>(player);
        GameObject rat = Host.Prefab("Rat");
        // Tagging the rat Enemy lets the final search find the spawned rats. Its feeler copies
        // EnemyPrefab's wall setup.
        rat.tag = "Enemy";
        GameObject feeler = Make("WallFeeler", 0, 0, rat.transform);
        Add<BoxCollider>(feeler, b => { b.isTrigger = true; b.size = new Vector3(1.2f, 0.5f, 1); });
        Add<SwitchDirectionOnWall>(feeler, s => s.myLayerMask = 1 << Wall);
        Add<CharacterController>(rat);
        Add<RatMovementScript>(rat);
        GameObject hole = Make("RatHole", 0, 1);
        Add<BoxCollider>(hole, b => b.isTrigger = true);
        // The test expects exactly three rats from a min of 3 and a max of 4.
        Add<RatHole>(hole, h => { h.ratPrefab = rat; h.minRatsToSpawn = 3; h.maxRatsToSpawn = 4; });
        player.transform.position = new Vector3(0, 1, 0);
        Run(1f);
        // The player leaves and comes back. The count still being three after 4 seconds shows the
        // hole releases rats only once.
        player.transform.position = new Vector3(0, 10, 0);
        Run(0.1f);
        player.transform.position = new Vector3(0, 1, 0);
        Run(4f);
        GameObject[] rats = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(3, rats.Length);
        Assert.All(rats, r => Assert.InRange(r.transform.position.x, -5f, 5f));
    }
}

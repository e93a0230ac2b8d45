// The host's part: builds one arena from the game's scripts, as a scene would hold it, and plays
// it frame by frame from standard input. Each line is a frame of 1/60 s naming the keys and buttons
// held (KeyCode names and Fire1), and may end in xN to repeat it N times.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Layer numbers for the arena. Masks below are built as 1 &lt;&lt; layer, so 1 &lt;&lt;
    /// Shootable is 512, and only objects on that layer answer to the laser and to grenade damage.
    /// </summary>
    const int Ground = 8, Shootable = 9, Wall = 10;

    /// <summary>
    /// Sets the parent first and then the world position, so x and y are world coordinates even for
    /// children: CrateLeft sits at (-6, 1) whatever the spawner's position.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Static level piece centred on (x, y), with a collider 4 deep along z. The floor at y -0.5
    /// with height 1 has its top at y 0. The tag is spelt "Plattform" as the scripts expect.
    /// </summary>
    static void Block(string name, float x, float y, float width, float height, int layer)
    {
        GameObject go = Make(name, x, y);
        go.tag = "Plattform";
        go.layer = layer;
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 4);
    }

    /// <summary>
    /// Each text object also carries an Animator. The component asked for is returned, so callers
    /// can wire it up or add to its object.
    /// </summary>
    static T Text<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = Make(name, 0, 0, parent);
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds one template enemy per colour for the spawner. The template is on the Shootable
    /// layer, has 2 health points, a wall-feeler trigger 1.2 wide masked to the Wall layer, a Bite
    /// trigger that kills the player, and its own CharacterController and Animator.
    /// </summary>
    static GameObject Enemy(string colour)
    {
        GameObject enemy = Host.Prefab(colour);
        enemy.tag = "Enemy";
        enemy.layer = Shootable;
        GameObject feeler = Make("WallFeeler", 0, 0, enemy.transform);
        BoxCollider feel = feeler.AddComponent<BoxCollider>();
        feel.isTrigger = true;
        feel.size = new Vector3(1.2f, 0.5f, 1);
        feeler.AddComponent<SwitchDirectionOnWall>().myLayerMask = 1 << Wall;
        GameObject bite = Make("Bite", 0, 0, enemy.transform);
        bite.AddComponent<BoxCollider>().isTrigger = true;
        bite.AddComponent<KillPlayerOnTrigger>();
        enemy.AddComponent<CharacterController>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<HealthScript>().healthPoints = 2;
        enemy.AddComponent<EnemyMovementScript>();
        return enemy;
    }

    /// <summary>
    /// Returns the UI slot, not the weapon, because CollectWeapon switches between slots. T must
    /// match the ability's type: AbilityCooldown.Start calls ability.Initialize on the weapon, and
    /// ProjectileAbility looks up ProjectileShootTriggerable there. The weapon sits 0.5 right of
    /// and 1 above the player, at (-1.5, 2) for a player at (-2, 1).
    /// </summary>
    static GameObject Weapon<T>(GameObject player, Transform canvas, Ability ability) where T : MonoBehaviour
    {
        GameObject weapon = Make(ability.aName, 0.5f, 1, player.transform);
        weapon.AddComponent<LineRenderer>();
        T triggerable = weapon.AddComponent<T>();
        if (triggerable is RaycastShootTriggerable laser)
        {
            laser.gunEnd = weapon.transform;
            laser.animatorParameter = "Shoot";
        }
        if (triggerable is ProjectileShootTriggerable launcher)
        {
            launcher.bulletSpawn = weapon.transform;
            launcher.animatorParameter = "Throw";
        }
        GameObject slot = Make(ability.aName + "Slot", 0, 0, canvas);
        slot.AddComponent<Animator>();
        AbilityCooldown cooldown = slot.AddComponent<AbilityCooldown>();
        cooldown.ability = ability;
        cooldown.weaponHolder = weapon;
        // Sets the same key that a paid purchase sets in BuyIngameItem, so the weapon counts as
        // owned.
        PlayerPrefs.SetInt(ability.aName, 1);
        return slot;
    }

    static void Main()
    {
        // A fixed seed makes the shake offsets and any random spawn choices repeat for the same
        // input.
        UnityEngine.Random.InitState(1);
        Block("Floor", 0, -0.5f, 40, 1, Ground);
        // The walls at x ±15 lie inside the 40-wide floor, which spans -20 to 20. They stand 8
        // high from y -1 to 7 and are on the Wall layer that the enemy feelers and grenades react
        // to.
        Block("LeftWall", -15, 3, 1, 8, Wall);
        Block("RightWall", 15, 3, 1, 8, Wall);
        // Setting tag on the component sets it on the camera object.
        Make("Main Camera").AddComponent<ScreenShaker>().tag = "ScreenShaker";
        Make("_GameplayMusicPlayer").AddComponent<AudioSource>();
        Transform canvas = Make("AbilityCanvas").transform;
        Text<TextMeshProUGUI>("WeaponText");
        ScoreCounter score = Text<TextMeshProUGUI>("ScoreText").gameObject.AddComponent<ScoreCounter>();
        ScoreCanvas scoreCanvas = Make("ScoreCanvas").AddComponent<ScoreCanvas>();
        scoreCanvas.scoreCounter = score;
        scoreCanvas.scoreText = Text<TextMeshProUGUI>("Score");
        scoreCanvas.crystalScoreText = Text<TextMeshProUGUI>("CrystalScore");
        scoreCanvas.highscoreText = Text<TextMeshProUGUI>("Highscore");
        // LootButton reads the Button on its own object, so both go on the same one.
        Make("LootButton").AddComponent<Button>().gameObject.AddComponent<LootButton>();
        Text<ScorePanel>("ScorePanel");

        GameObject player = Make("Player", -2, 1);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<ImpactReceiver>();
        player.AddComponent<PlayerDeathScript>();
        PlayerMovementScript movement = player.AddComponent<PlayerMovementScript>();
        movement.runSpeed = 6;
        movement.slowingSpeed = 2;
        movement.jumpSpeed = 15;
        movement.gravity = 60;

        // No cooldown is set on the grenades, so only the laser's 0.3 s applies to the laser.
        RaycastAbility laserAbility = ScriptableObject.CreateInstance<RaycastAbility>();
        laserAbility.aName = "Laser";
        laserAbility.aBaseCooldown = 0.3f;
        laserAbility.laserMaterial = new Material(Shader.Find("Laser"));
        laserAbility.myLayerMask = 1 << Shootable;
        laserAbility.hitForceSelf = 5;
        ProjectileAbility grenades = ScriptableObject.CreateInstance<ProjectileAbility>();
        grenades.aName = "Grenades";
        grenades.hitForceSelf = 5;
        // The grenade template has an outer trigger, a Blast child with a 1.5-radius trigger used
        // as the explosion area, and a Rigidbody. The Rigidbody is what ProjectileAbility hands to
        // the launcher.
        GameObject grenade = Host.Prefab("Grenade");
        GameObject blast = Make("Blast", 0, 0, grenade.transform);
        SphereCollider blastArea = blast.AddComponent<SphereCollider>();
        blastArea.radius = 1.5f;
        blastArea.isTrigger = true;
        grenade.AddComponent<SphereCollider>().isTrigger = true;
        grenade.AddComponent<MeshRenderer>();
        grenades.projectile = grenade.AddComponent<Rigidbody>();
        ProjectileHitScript hit = grenade.AddComponent<ProjectileHitScript>();
        hit.explosionArea = blast;
        hit.damageMask = 1 << Shootable;
        hit.explodeOnHitMask = 1 << Wall;
        CollectWeapon weapons = player.AddComponent<CollectWeapon>();
        // The laser slot is index 0, so the player starts holding the laser.
        weapons.availableAbilities = new[] { Weapon<RaycastShootTriggerable>(player, canvas, laserAbility), Weapon<ProjectileShootTriggerable>(player, canvas, grenades) };
        weapons.currentAbility = weapons.availableAbilities[0];
        weapons.unlockedAbilities = new List<GameObject>();

        GameObject door = Make("Door", 14, 1);
        // The door is marked active from the first frame.
        door.AddComponent<Animator>().SetBool("DoorActivated", true);
        door.AddComponent<AudioSource>();
        door.AddComponent<DoorSound>();
        GameObject crate = Host.Prefab("Crate");
        crate.tag = "Crate";
        crate.AddComponent<BoxCollider>().isTrigger = true;
        GameObject crates = Make("CrateSpawner");
        Make("CrateLeft", -6, 1, crates.transform);
        Make("CrateRight", 6, 1, crates.transform);
        CrateSpawner crateSpawner = crates.AddComponent<CrateSpawner>();
        crateSpawner.crateBoxPrefab = crate;
        // Only the one crate prefab is supplied: the bonus list is empty and its chance is -1.
        crateSpawner.bonusCrates = new GameObject[0];
        crateSpawner.chanceForBonusCrate = -1;
        crateSpawner.doorToOpen = door;

        GameObject enemies = Make("EnemySpawner");
        enemies.tag = "EnemySpawner";
        Make("PortalRight", 12, 1, enemies.transform);
        EnemySpawner spawner = enemies.AddComponent<EnemySpawner>();
        spawner.portalToSpawn = Host.Prefab("Portal");
        spawner.redEnemyPrefab = Enemy("Red");
        spawner.blueEnemyPrefab = Enemy("Blue");
        spawner.purpleEnemyPrefab = Enemy("Purple");
        spawner.greenEnemyPrefab = Enemy("Green");
        // Each colour may spawn from 0 to 1 enemies.
        spawner.redMinAmount = spawner.blueMinAmount = spawner.purpleMinAmount = spawner.greenMinAmount = 0;
        spawner.redMaxAmount = spawner.blueMaxAmount = spawner.purpleMaxAmount = spawner.greenMaxAmount = 1;

        string line;
        // Example: "RightArrow Fire1 x30" holds the right arrow and Fire1 for 30 frames. An empty
        // line runs one frame with nothing held.
        while ((line = Console.ReadLine()) != null)
        {
            List<string> held = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int repeat = 1;
            // A failed TryParse sets repeat to 0, so the else branch puts it back to 1. The token
            // is then kept as a key name.
            if (held.Count > 0 && held[held.Count - 1].StartsWith("x") && int.TryParse(held[held.Count - 1].Substring(1), out repeat))
                held.RemoveAt(held.Count - 1);
            else
                repeat = 1;
            // Key names are parsed case-sensitively into KeyCode. Fire1 is held as a button
            // instead, and both stay held for every repeated frame.
            Host.Hold(held.Where(k => k != "Fire1").Select(k => Enum.Parse<KeyCode>(k)).ToArray());
            Host.HoldButtons(held.Where(k => k == "Fire1").ToArray());
            for (int i = 0; i < repeat; i++) Host.RunFrame();
        }
        Console.WriteLine("Score: " + score.score);
        // Life is read from the player's Animator flag isDead.
        Console.WriteLine("Player alive: " + !player.GetComponent<Animator>().GetBool("isDead"));
    }
}

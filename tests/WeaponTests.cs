/*
 * Checks the player's weapons: the laser, the grenade launcher, parts of a bouncing projectile,
 * and the crate spawner that switches weapons. Slot makes a weapon under the player and an ability
 * slot whose AbilityCooldown ties the ability to that weapon. Hold gives the player a
 * CollectWeapon over those slots, with the first one in hand. Shots are fired by holding Fire1
 * through Host and running frames. Distances in the asserts come from the gun at x 0.5, y 1 and
 * the targets' x positions.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
    /// <summary>A weapon slot of the ability canvas and its weapon in the player's hand.</summary>
    static GameObject Slot<TTrigger>(GameObject player, Ability ability, System.Action<TTrigger> set = null) where TTrigger : MonoBehaviour
    {
        // The weapon is named after the ability and sits at x 0.5, y 1 under the player, so the
        // gun end and bullet spawn set below start there.
        GameObject weapon = Make(ability.aName, 0.5f, 1, player.transform);
        if (typeof(TTrigger) == typeof(RaycastShootTriggerable))
        {
            // Laser weapons get a line and a texture tiler; the tests read the line's end point
            // and its texture offset.
            Add<LineRenderer>(weapon);
            Add<LaserMaterialTiler>(weapon);
        }
        TTrigger trigger = Add<TTrigger>(weapon, set);
        if (trigger is RaycastShootTriggerable laser) laser.gunEnd = weapon.transform;
        if (trigger is ProjectileShootTriggerable launcher) launcher.bulletSpawn = weapon.transform;
        GameObject slot = Make(ability.aName + "Slot");
        Add<Animator>(slot);
        // The slot's Animator is where the tests look for the isOpen flag when a slot becomes the
        // current one.
        Add<AbilityCooldown>(slot, c => { c.ability = ability; c.weaponHolder = weapon; });
        return slot;
    }

    static CollectWeapon Hold(GameObject player, params GameObject[] slots)
    {
        // The first slot starts in hand and unlockedAbilities starts empty; in the crate tests the
        // abilities with a saved PlayerPrefs key of 1 are the ones handed out.
        return Add<CollectWeapon>(player, c => { c.availableAbilities = slots; c.currentAbility = slots[0]; c.unlockedAbilities = new List<GameObject>(); });
    }

    static RaycastAbility Laser()
    {
        RaycastAbility laser = ScriptableObject.CreateInstance<RaycastAbility>();
        laser.aName = "Laser";
        laser.laserMaterial = new Material(Shader.Find("Laser"));
        // Hits only layer 9, fires straight with no spread, and pushes the shooter back with a
        // force of 30.
        laser.myLayerMask = 1 << Shootable;
        laser.maxSpreadAngle = 0;
        laser.hitForceSelf = 30;
        return laser;
    }

    [Fact]
    public void TheLaserHitsWithDamageFallingOffAndPushesTargetAndShooter()
    {
        Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        GameObject slot = Slot<RaycastShootTriggerable>(player, Laser(), r => r.animatorParameter = "Shoot");
        Hold(player, slot);
        GameObject target = Target("Target", 3f);
        // The controller and ImpactReceiver let the laser's hit push the target along x.
        Add<CharacterController>(target);
        Add<ImpactReceiver>(target);
        GameObject camera = GameObject.FindWithTag("ScreenShaker");
        // A few frames let the player settle on the floor before firing.
        Run(0.2f);

        // Fire1 is held for exactly one frame, so a single shot is fired.
        Host.HoldButtons("Fire1");
        Host.RunFrame();
        Host.HoldButtons();
        // The ray leaves the gun at x 0.5 and meets the target's face at x 2.5: 2 units, 20% less.
        Assert.Equal(0.2f, target.GetComponent<HealthScript>().healthPoints, 3);
        LineRenderer line = slot.GetComponent<AbilityCooldown>().weaponHolder.GetComponent<LineRenderer>();
        Assert.True(line.enabled);
        // The line ends where the ray hit, at the target's near face.
        Assert.Equal(2.5f, line.GetPosition(1).x, 3);
        Host.RunFrame();
        // The camera is shaken on the frame after the shot.
        Assert.NotEqual(Vector3.zero, camera.transform.localPosition);
        float playerX = player.transform.position.x;
        Run(0.5f);
        Assert.False(line.enabled);
        // Half a second later the line is off, the target has moved beyond x 3.1 and the player
        // has been pushed back by more than 0.1.
        Assert.True(target.transform.position.x > 3.1f);
        Assert.True(player.transform.position.x < playerX - 0.1f);
        Assert.True(player.GetComponent<Animator>().GetBool("Shoot"));
        Assert.NotEqual(0f, line.material.mainTextureOffset.x);
    }

    [Fact]
    public void TheFireButtonFiresOncePerCooldownAndOnlyTheWeaponInHand()
    {
        Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        RaycastAbility laser = Laser();
        // No falloff makes each shot 0.1, so the count of shots can be read from health. The other
        // weapon does 5, which would show at once if it fired.
        laser.gunDamage = 0.1f;
        laser.damageFallOffPerUnit = 0;
        RaycastAbility other = Laser();
        other.aName = "Other";
        other.gunDamage = 5f;
        Hold(player, Slot<RaycastShootTriggerable>(player, laser, r => r.animatorParameter = "Shoot"), Slot<RaycastShootTriggerable>(player, other, r => r.animatorParameter = "Shoot"));
        // 10 health at x 3, far enough from the gun for both lasers' range.
        GameObject target = Target("Target", 3f, 10f);
        Run(0.1f);
        Host.HoldButtons("Fire1");
        Run(2.5f);
        // Shots at 0, 1 and 2 seconds, all from the laser in hand.
        Assert.Equal(9.7f, target.GetComponent<HealthScript>().healthPoints, 3);
    }

    [Fact]
    public void AMissDrawsTheLaserToItsFullRange()
    {
        Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        GameObject slot = Slot<RaycastShootTriggerable>(player, Laser(), r => r.animatorParameter = "Shoot");
        Hold(player, slot);
        // Holding left for a few frames turns the player to face left, so the shot goes toward
        // negative x.
        Host.Hold(KeyCode.LeftArrow);
        Run(0.1f);
        Host.Hold();
        Host.HoldButtons("Fire1");
        Host.RunFrame();
        RaycastShootTriggerable gun = slot.GetComponent<AbilityCooldown>().weaponHolder.GetComponent<RaycastShootTriggerable>();
        // With nothing on layer 9 in front, the line is drawn 10 units from the gun end.
        Assert.Equal(gun.gunEnd.position.x - 10f, gun.laserLine.GetPosition(1).x, 3);
    }

    static Rigidbody Grenade(float timer = 3f)
    {
        GameObject prefab = Host.Prefab("Grenade");
        // The child trigger of radius 1.5 is the area hurt by the explosion; the grenade's own
        // trigger of 0.2 is its body.
        GameObject area = Make("ExplosionArea", 0, 0, prefab.transform);
        Add<SphereCollider>(area, c => { c.isTrigger = true; c.radius = 1.5f; });
        Add<SphereCollider>(prefab, c => { c.isTrigger = true; c.radius = 0.2f; });
        Add<MeshRenderer>(prefab);
        // No gravity, so a launched grenade flies straight along x at the height of the gun.
        Rigidbody body = Add<Rigidbody>(prefab, r => r.useGravity = false);
        // It explodes after the timer, hurts layer 9 and explodes early on touching the ground
        // layer.
        Add<ProjectileHitScript>(prefab, p => { p.explosionTimer = timer; p.explosionArea = area; p.damageMask = 1 << Shootable; p.explodeOnHitMask = 1 << Ground; });
        return body;
    }

    [Fact]
    public void AProjectileWeaponLaunchesAGrenadeThatExplodesOnTheEnemy()
    {
        Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        ProjectileAbility launcher = ScriptableObject.CreateInstance<ProjectileAbility>();
        launcher.aName = "Grenades";
        launcher.projectile = Grenade();
        launcher.maxSpreadAngle = 0;
        Hold(player, Slot<ProjectileShootTriggerable>(player, launcher, p => p.animatorParameter = "Throw"));
        GameObject enemy = Target("Enemy", 3f);
        Run(0.1f);
        Host.HoldButtons("Fire1");
        Host.RunFrame();
        Host.HoldButtons();
        ProjectileHitScript grenade = Object.FindObjectOfType<ProjectileHitScript>();
        Run(0.2f);
        // After 0.2 seconds the grenade is already past x 1 on its way to the enemy at x 3.
        Assert.True(grenade.transform.position.x > 1f);
        Run(0.5f);
        // Exploded some 0.65 units from the enemy's centre: 6.5% less than the full damage of 1.
        Assert.InRange(enemy.GetComponent<HealthScript>().healthPoints, 0.05f, 0.08f);
        // Once exploded the grenade is hidden and kinematic, and within four more seconds it is
        // destroyed. Unity's == compares true to null for a destroyed object.
        Assert.False(grenade.GetComponent<MeshRenderer>().enabled);
        Assert.True(grenade.GetComponent<Rigidbody>().isKinematic);
        Run(4f);
        Assert.True(grenade == null);
    }

    [Fact]
    public void ATimedExplosionDamagesTheAreaLessWithDistance()
    {
        Player();
        // All three have 5 health; their boxes start at x 0.5, 1.5 and 2.5, and the grenade's 1.5
        // radius reaches only the first two.
        GameObject near = Target("Near", 1f, 5f), far = Target("Far", 2f, 5f), outside = Target("Outside", 3f, 5f);
        Rigidbody pushed = Add<Rigidbody>(far, r => r.useGravity = false);
        Object.Instantiate(Grenade(0.5f), new Vector3(0, 1, 0), Quaternion.identity);
        Run(0.4f);
        // Nothing happens before the 0.5-second timer runs out.
        Assert.Equal(5f, near.GetComponent<HealthScript>().healthPoints);
        Run(0.2f);
        // Near, 1 unit away, loses 0.9 and far, 2 units away, loses 0.8: 0.1 less per unit of
        // distance. Outside is untouched, and far's body is pushed away from the blast.
        Assert.Equal(4.1f, near.GetComponent<HealthScript>().healthPoints, 3);
        Assert.Equal(4.2f, far.GetComponent<HealthScript>().healthPoints, 3);
        Assert.Equal(5f, outside.GetComponent<HealthScript>().healthPoints);
        Assert.True(pushed.velocity.x > 0);
    }

    [Fact]
    public void AGrenadeExplodesOnTerrainInItsMask()
    {
        Player();
        Block("Wall", 4, 1, 1, 4);
        Rigidbody grenade = Object.Instantiate(Grenade(), new Vector3(0, 1, 0), Quaternion.identity);
        // At 5 units per second the grenade reaches the wall's face at x 3.5 within the 0.8
        // seconds and stops there, well before its 3-second timer.
        grenade.velocity = new Vector3(5, 0, 0);
        Run(0.8f);
        Assert.True(grenade.isKinematic);
        Assert.InRange(grenade.transform.position.x, 3.2f, 3.6f);
    }

    [Fact]
    public void ProjectilePartsTurnAtWallsShowTheirTimerAndArmTheirCollider()
    {
        Player();
        Block("Wall", 4, 1, 1, 4);
        GameObject spark = Host.Prefab("Spark");
        GameObject prefab = Host.Prefab("Bouncer");
        GameObject bumper = Make("Bumper", 0, 0, prefab.transform);
        GameObject timer = Make("Timer", 0, 0, prefab.transform);
        Add<SphereCollider>(bumper, c => { c.isTrigger = true; c.radius = 0.2f; });
        // The bumper turns the projectile at ground-layer walls and spawns a spark there; at 5
        // units per second it reaches the wall at x 3.5 in under a second.
        Add<SwitchDirectionOnWallProjectile>(bumper, w => w.myLayerMask = 1 << Ground);
        Add<SpawnObjectOnHit>(bumper, w => { w.myLayerMask = 1 << Ground; w.objectToSpawn = spark; });
        Add<TextMeshPro>(timer);
        Add<GaulishElixirTimer>(timer);
        // The main collider starts disabled; WaitAndActivateCollider is expected to enable it
        // after 0.1 seconds and within one second.
        Add<SphereCollider>(prefab, c => { c.isTrigger = true; c.enabled = false; });
        Add<WaitAndActivateCollider>(prefab);
        Add<TrailRenderer>(prefab);
        Add<SetTrailRendererSortingLayer>(prefab);
        Add<Rigidbody>(prefab, r => r.useGravity = false);
        Add<ProjectileHitScript>(prefab, p => p.explosionTimer = 5f);
        Rigidbody bouncer = Object.Instantiate(prefab.GetComponent<Rigidbody>(), new Vector3(0, 1, 0), Quaternion.identity);
        bouncer.velocity = new Vector3(5, 0, 0);
        Run(0.1f);
        Assert.False(bouncer.GetComponent<SphereCollider>().enabled);
        Assert.Equal("Projectile", bouncer.GetComponent<TrailRenderer>().sortingLayerName);
        Run(0.9f);
        Assert.True(bouncer.GetComponent<SphereCollider>().enabled);
        Assert.True(bouncer.velocity.x < 0);
        Assert.NotNull(GameObject.Find("Spark(Clone)"));
        // The 5-second timer, one second in, shows 4.0 to one decimal place.
        Assert.Equal("4.0", bouncer.GetComponentInChildren<TextMeshPro>().text);
    }

    [Fact]
    public void ATrailProjectileShowsOnSpaceReleaseAndHidesWhenItsParticlesEnd()
    {
        GameObject main = Make("MainProjectile");
        // The main projectile stays hidden while Space is held, appears on release, and hides
        // again once the one-second particle system ends.
        main.SetActive(false);
        ParticleSystem particles = Add<ParticleSystem>(Make("Particles"), p => p.duration = 1f);
        Add<TrailRendererOnSpace>(Make("Trail"), t => { t.mainProjectile = main; t.mainParticleSystem = particles; });
        Host.Hold(KeyCode.Space);
        Run(0.2f);
        Assert.False(main.activeSelf);
        Host.Hold();
        Host.RunFrame();
        Assert.True(main.activeSelf);
        Run(1f);
        Assert.False(main.activeSelf);
    }

    static GameObject CrateScene(GameObject player, int crates, params string[] weapons)
    {
        // Builds the crate scene and returns the door, which the spawner is expected to open after
        // the last crate is collected. ScoreText counts the collected crates.
        Add<ScoreCounter>(Text<TextMeshProUGUI>("ScoreText").gameObject);
        var slots = new List<GameObject>();
        foreach (string name in weapons)
        {
            RaycastAbility laser = Laser();
            laser.aName = name;
            slots.Add(Slot<RaycastShootTriggerable>(player, laser));
        }
        Hold(player, slots.ToArray());
        GameObject crate = Host.Prefab("Crate");
        crate.tag = "Crate";
        Add<BoxCollider>(crate, b => b.isTrigger = true);
        GameObject door = Make("Door");
        Add<Animator>(door).SetBool("DoorActivated", true);
        Add<AudioSource>(door);
        // 44100 samples at 44100 Hz make a one-second sound, so it is still playing when the test
        // checks soon after the door opens.
        Add<DoorSound>(door, d => d.doorOpenSound = AudioClip.Create("open", 44100, 1, 44100, false));
        GameObject spawner = Make("CrateSpawner");
        // Two spawn points near the player at x 0 and 0.5, so crates appear where the player
        // collects them without moving.
        Make("SpawnA", 0, 1, spawner.transform);
        Make("SpawnB", 0.5f, 1, spawner.transform);
        // A chance of -1 rules out bonus crates; the tests expect the minimum, crates, to be the
        // count collected.
        Add<CrateSpawner>(spawner, c => { c.crateBoxPrefab = crate; c.bonusCrates = new GameObject[0]; c.chanceForBonusCrate = -1; c.doorToOpen = door; c.minBoxes = crates; c.maxBoxes = crates + 1; });
        return door;
    }

    [Fact]
    public void CratesSwitchTheWeaponCountAndOpenTheDoorAfterTheLast()
    {
        TextMeshProUGUI weaponText = Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        // Both weapons are unlocked, so each crate switches to the other one.
        PlayerPrefs.SetInt("Laser", 1);
        PlayerPrefs.SetInt("Blaster", 1);
        GameObject door = CrateScene(player, 3, "Laser", "Blaster");
        CollectWeapon weapons = player.GetComponent<CollectWeapon>();
        Run(1f);
        Assert.Equal(3, PlayerPrefs.GetInt("TotalCrates"));
        Assert.Equal("3", GameObject.Find("ScoreText").GetComponent<TextMeshProUGUI>().text);
        // The spawner destroys itself after the last crate.
        Assert.Null(Object.FindObjectOfType<CrateSpawner>());
        Assert.False(door.GetComponent<Animator>().GetBool("DoorActivated"));
        Assert.True(door.GetComponent<AudioSource>().isPlaying);
        // Every crate changes weapon: Laser, Blaster, Laser, Blaster.
        Assert.Equal("Blaster", weapons.currentAbility.GetComponent<AbilityCooldown>().GetCurrentAbility().aName);
        Assert.Equal("Blaster", weaponText.text);
        // The weapon that is no longer in hand is hidden, and the new slot's Animator is set to
        // open.
        Assert.False(weapons.availableAbilities[0].GetComponent<AbilityCooldown>().weaponHolder.activeSelf);
        Assert.True(weapons.currentAbility.GetComponent<Animator>().GetBool("isOpen"));
    }

    [Fact]
    public void CratesNeverGiveAWeaponThatIsNotUnlocked()
    {
        Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        PlayerPrefs.SetInt("Pistol", 1);
        PlayerPrefs.SetInt("Laser", 1);
        // Locked has no saved key, so across twelve crates and every frame of three seconds it
        // must never be the current weapon.
        CrateScene(player, 12, "Pistol", "Laser", "Locked");
        CollectWeapon weapons = player.GetComponent<CollectWeapon>();
        for (int i = 0; i < 180; i++)
        {
            Host.RunFrame();
            Assert.NotEqual("Locked", weapons.currentAbility.GetComponent<AbilityCooldown>().GetCurrentAbility().aName);
        }
        Assert.Equal(12, PlayerPrefs.GetInt("TotalCrates"));
    }

    [Fact]
    public void ACrateOnAFreshSaveKeepsTheWeapon()
    {
        Text<TextMeshProUGUI>("WeaponText");
        GameObject player = Player();
        // On a fresh save no weapon has a saved key, so a crate leaves the Pistol in hand while
        // still being counted.
        CrateScene(player, 1, "Pistol", "Laser");
        Run(1f);
        Assert.Equal("1", GameObject.Find("ScoreText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("Pistol", player.GetComponent<CollectWeapon>().currentAbility.GetComponent<AbilityCooldown>().GetCurrentAbility().aName);
    }
}

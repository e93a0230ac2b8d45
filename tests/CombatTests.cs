/*
 * Runs the combat scripts on the stubbed engine. Each test builds a small scene with Make, Target
 * or Block and attaches components with Add, some with a setup lambda. It then advances the scene
 * with Host.RunFrame for one frame or Run for a span of seconds. It asserts on health, spawned
 * popups, status-effect children, sprites, positions and the PlayerPrefs kill counters. Trigger
 * contacts come from Physics.Step seeing a new overlap, so several tests run a frame with the
 * trigger away from its target before moving it in.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
    /// <summary>
    /// Builds a prefab named after a damage bucket, with a Text child that carries the popup
    /// components. The manager's copies then sit under the manager, named like "Low(Clone)", as the
    /// first test checks.
    /// </summary>
    static GameObject Popup(string name)
    {
        GameObject prefab = Host.Prefab(name);
        GameObject text = Make("Text", 0, 0, prefab.transform);
        Add<TextMeshPro>(text);
        Add<Animator>(text);
        Add<HealthPopup>(text);
        Add<HealthPopupAnimation>(text);
        return prefab;
    }

    [Fact]
    public void DamageShowsInItsBucketAndADeathByDamageIsCounted()
    {
        GameObject popups = Make("HealthPopupManager");
        Add<HealthPopupManager>(popups, m => { m.lowDamageText = Popup("Low"); m.mediumDamageText = Popup("Medium"); m.highDamageText = Popup("High"); m.criticalDamageText = Popup("Critical"); });
        GameObject enemy = Target("Red", 0, 13f);
        HealthScript health = enemy.GetComponent<HealthScript>();
        health.SetSpawnObject(null, "Red");
        Host.RunFrame();
        // With health 13, hits of 0.53, 1.5, 3 and 7 land one in each bucket and leave 0.97, so
        // the later hit of 1 kills.
        health.ApplyDamage(0.53f);
        health.ApplyDamage(1.5f);
        health.ApplyDamage(3f);
        health.ApplyDamage(7f);
        Host.RunFrame();
        Assert.Equal(new[] { "Low(Clone)", "Medium(Clone)", "High(Clone)", "Critical(Clone)" }, new[] { 0, 1, 2, 3 }.Select(i => popups.transform.GetChild(i).name));
        // A popup shows the damage times 100: 0.53 reads "53" and 3 reads "300".
        Assert.Equal("53", popups.transform.GetChild(0).GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal("300", popups.transform.GetChild(2).GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal(2f, popups.transform.GetChild(3).GetComponentInChildren<HealthPopup>().transform.position.y, 3);
        Assert.False(health.isDead);

        health.ApplyDamage(1f);
        Assert.True(health.isDead);
        // The counter key comes from the name given to SetSpawnObject, so "Red" gives
        // "RedsKilled".
        Assert.Equal(1, PlayerPrefs.GetInt("RedsKilled"));
        Assert.NotEqual(Shootable, enemy.layer);
        Assert.True(enemy.GetComponent<Animator>().GetBool("isDead"));
        // A hit on a dead target neither counts a second kill nor spawns a popup: the four popups
        // plus the killing hit's make five.
        health.ApplyDamage(5f);
        Assert.Equal(1, PlayerPrefs.GetInt("RedsKilled"));
        Assert.Equal(5, popups.transform.childCount);
        Run(1.1f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void OnlyADeathByDamageCountsAndTargetsThatStayAreNotDestroyed()
    {
        GameObject blue = Target("Blue", 0, 1f);
        blue.GetComponent<HealthScript>().SetSpawnObject(null, "Blue");
        GameObject stays = Target("Stays", 3, 1f);
        stays.GetComponent<HealthScript>().destroyOnDeath = false;
        // Only ApplyDamage deaths count, so KillImmediately and KillByWater leave BluesKilled at
        // 0. destroyOnDeath false keeps Stays in the scene, though dead.
        blue.GetComponent<HealthScript>().KillImmediately();
        stays.GetComponent<HealthScript>().KillByWater();
        Run(2f);
        Assert.True(blue == null);
        Assert.True(stays.GetComponent<HealthScript>().isDead);
        Assert.Equal(0, PlayerPrefs.GetInt("BluesKilled"));
    }

    [Fact]
    public void AWallShowsItsDamage()
    {
        GameObject wall = Target("Wall", 0, 10f);
        Sprite cracked = new Sprite(), broken = new Sprite();
        Add<SpriteRenderer>(wall);
        Add<DestroyableWall>(wall, w => { w.firstHealthLimit = 7; w.secondHealthLimit = 3; w.firstDamageSprite = cracked; w.secondDamageSprite = broken; });
        Host.RunFrame();
        Assert.Null(wall.GetComponent<SpriteRenderer>().sprite);
        // 10 − 4 = 6 is under the first limit of 7, so the cracked sprite shows. A second 4 leaves
        // 2, under the second limit of 3, which gives the broken one.
        wall.GetComponent<HealthScript>().ApplyDamage(4);
        Host.RunFrame();
        Assert.Same(cracked, wall.GetComponent<SpriteRenderer>().sprite);
        wall.GetComponent<HealthScript>().ApplyDamage(4);
        Host.RunFrame();
        Assert.Same(broken, wall.GetComponent<SpriteRenderer>().sprite);
    }

    static GameObject FirePrefab()
    {
        GameObject fire = Host.Prefab("Fire");
        Add<FireDOT>(fire);
        return fire;
    }

    [Fact]
    public void FireBurnsTheTouchedEnemyForItsDuration()
    {
        GameObject enemy = Target("Enemy", 0, 10f);
        GameObject bullet = Make("FireBullet", 5, 1);
        Add<SphereCollider>(bullet, c => c.isTrigger = true);
        Add<ApplyFireState>(bullet, f => { f.objectToAttach = FirePrefab(); f.myLayerMask = 1 << Shootable; });
        // This frame sees the bullet at x 5, apart from the enemy, so moving it onto the enemy
        // gives a fresh OnTriggerEnter.
        Host.RunFrame();
        bullet.transform.position = new Vector3(0, 1, 0);
        Host.RunFrame();
        // One tick of 0.2 lands on contact, taking 10 to 9.8.
        Assert.Equal(9.8f, enemy.GetComponent<HealthScript>().healthPoints, 3);
        Assert.NotNull(enemy.GetComponentInChildren<FireDOT>());
        // Leaving and touching again sends a new OnTriggerEnter, which must not start a second
        // fire.
        bullet.transform.position = new Vector3(5, 1, 0);
        Host.RunFrame();
        bullet.transform.position = new Vector3(0, 1, 0);
        Run(3f);
        // 0.2 every 0.2 s while the 2 s last, from one fire only.
        Assert.InRange(enemy.GetComponent<HealthScript>().healthPoints, 7.6f, 8.01f);
        // The run is longer than the fire lasts, so its FireDOT is gone.
        Assert.Null(enemy.GetComponentInChildren<FireDOT>());
    }

    [Fact]
    public void AnExplosionAreaSetsFireToEveryEnemyInIt()
    {
        GameObject near = Target("Near", 1, 10f), touched = Target("Touched", 6, 10f), outside = Target("Outside", -6, 10f);
        GameObject bullet = Make("FireGrenade", 5, 5);
        GameObject area = Make("Area", 0, 1, bullet.transform);
        Add<SphereCollider>(area, c => { c.isTrigger = true; c.radius = 2f; });
        Add<SphereCollider>(bullet, c => c.isTrigger = true);
        Add<ApplyFireState>(bullet, f => { f.objectToAttach = FirePrefab(); f.myLayerMask = 1 << Shootable; f.explosionArea = area; });
        Host.RunFrame();
        // The grenade is moved onto Touched at x 6, while its Area child of radius 2 is placed at
        // x 0. Only Near, at x 1, lies in the area, and the direct hit alone sets no fire.
        bullet.transform.position = new Vector3(6, 1, 0);
        area.transform.position = new Vector3(0, 1, 0);
        Run(0.1f);
        Assert.NotNull(near.GetComponentInChildren<FireDOT>());
        Assert.Null(touched.GetComponentInChildren<FireDOT>());
        Assert.Null(outside.GetComponentInChildren<FireDOT>());
    }

    [Fact]
    public void FlameParticlesSetFireOnceOrOnEveryHit()
    {
        GameObject enemy = Target("Enemy", 0, 100f);
        ParticleSystem once = Add<ParticleSystem>(Make("Flamer", 1, 1), p => p.duration = 0.5f);
        Add<ParticleApplyDOT>(once.gameObject, d => { d.objectToAttach = FirePrefab(); d.myLayerMask = 1 << Shootable; d.onlyTriggerOnce = true; });
        Run(1f);
        // Half a second of hits from the first flamer leaves a single FireDOT, because
        // onlyTriggerOnce is set.
        Assert.Single(enemy.GetComponentsInChildren<FireDOT>());
        ParticleSystem often = Add<ParticleSystem>(Make("Flamer2", -1, 1), p => p.duration = 0.1f);
        Add<ParticleApplyDOT>(often.gameObject, d => { d.objectToAttach = FirePrefab(); d.myLayerMask = 1 << Shootable; });
        Run(0.5f);
        // The second flamer lives only 0.1 s, yet it attaches a fire on each hit it makes, so
        // several FireDOTs pile up.
        Assert.True(enemy.GetComponentsInChildren<FireDOT>().Length > 3);
    }

    [Fact]
    public void FrostFreezesAndHurtsAnEnemyThenLetsItGo()
    {
        Block("Floor", 0, -0.5f, 40, 1);
        GameObject enemy = Target("Enemy", 0, 10f);
        Object.Destroy(enemy.GetComponent<BoxCollider>());
        Add<CharacterController>(enemy);
        Add<EnemyMovementScript>(enemy);
        GameObject killer = Make("Killer", 0, 1, enemy.transform);
        Add<KillPlayerOnTrigger>(killer);
        GameObject frost = Host.Prefab("Frost");
        Add<FrostCondition>(frost);
        GameObject shard = Make("FrostShard", 9, 1);
        Add<SphereCollider>(shard, c => c.isTrigger = true);
        Add<ApplyFrostState>(shard, f => { f.objectToAttach = frost; f.myLayerMask = 1 << Shootable; });
        Run(0.2f);
        shard.transform.position = enemy.transform.position;
        Run(0.1f);
        // x is taken 0.1 s after the shard lands, once the frost holds the enemy, and must not
        // change over the next second.
        float x = enemy.transform.position.x;
        Run(1f);
        Assert.Equal(x, enemy.transform.position.x);
        Assert.False(enemy.GetComponent<Animator>().enabled);
        Assert.False(killer.activeSelf);
        // About 2 to 2.6 health is lost in the first 1.1 s of frost.
        Assert.InRange(enemy.GetComponent<HealthScript>().healthPoints, 7.4f, 8f);
        // By 2.6 s after the hit the frost has ended: movement and the killer child are back, and
        // FrostCondition is gone.
        Run(1.5f);
        Assert.True(enemy.GetComponent<EnemyMovementScript>().enabled);
        Assert.True(killer.activeSelf);
        Assert.Null(enemy.GetComponentInChildren<FrostCondition>());
        Run(0.5f);
        // Half a second after thawing, the enemy has walked more than 1 unit toward -x.
        Assert.True(enemy.transform.position.x < x - 1f);
    }

    [Fact]
    public void AMineArmsChargesAndBlowsUpTheEnemyNextToIt()
    {
        Add<ScreenShaker>(Make("Camera")).tag = "ScreenShaker";
        GameObject enemy = Target("Enemy", 1, 5f);
        GameObject mine = Make("Mine", 0, 1);
        GameObject area = Make("Area", 0, 1, mine.transform);
        Add<SphereCollider>(area, c => c.radius = 2f);
        GameObject sensor = Make("Sensor", 0, 1, mine.transform);
        Add<SphereCollider>(sensor, c => { c.isTrigger = true; c.radius = 1f; });
        Add<AudioSource>(sensor);
        Add<MineExplosionScript>(sensor, m => { m.myLayerMask = 1 << Shootable; m.triggerSound = AudioClip.Create("beep", 100, 1, 1000, false); });
        Add<Animator>(mine);
        Add<ProjectileHitScript>(mine, p => { p.explosionTimer = 100; p.explosionArea = area; p.damageMask = 1 << Shootable; });
        // Nothing is hurt for 1.4 s and the mine is triggered by 1.8 s. By 2.8 s the blast has
        // taken 0.9 from 5 and destroyed the mine.
        Run(1.4f);
        Assert.Equal(5f, enemy.GetComponent<HealthScript>().healthPoints);
        Run(0.4f);
        Assert.True(mine.GetComponent<Animator>().GetBool("MineTriggered"));
        Run(1f);
        Assert.Equal(4.1f, enemy.GetComponent<HealthScript>().healthPoints, 3);
        Assert.True(mine == null);
    }

    [Fact]
    public void AMiniSoldierFiresVolleysAwayFromItsWalkAndShakesTheScreen()
    {
        Block("Floor", 0, -0.5f, 40, 1);
        GameObject shaker = Make("Camera");
        shaker.tag = "ScreenShaker";
        Add<ScreenShaker>(shaker);
        GameObject bullet = Host.Prefab("Bullet");
        bullet.tag = "Bullet";
        Add<AudioSource>(bullet);
        Add<Rigidbody>(bullet, r => r.useGravity = false);
        GameObject soldier = Make("Soldier", 0, 1);
        Add<CharacterController>(soldier);
        // speed 0 keeps the soldier in place while its walk direction stays Right.
        Add<EnemyMovementScript>(soldier, m => { m.currentMoveDirection = EnemyMovementScript.MoveState.Right; m.speed = 0; });
        Add<MiniSoldierWeapon>(soldier, w => { w.projectileArsenal = new[] { bullet.GetComponent<Rigidbody>() }; w.bulletSpawn = soldier.transform; w.numberOfBullets = 2; w.maxShootCooldown = 1f; });
        Run(0.5f);
        Rigidbody[] bullets = GameObject.FindGameObjectsWithTag("Bullet").Select(b => b.GetComponent<Rigidbody>()).ToArray();
        Assert.Equal(2, bullets.Length);
        // Bullets leave opposite the Right walk, toward -x, faster than 5 units per second, with
        // their AudioSource disabled.
        Assert.All(bullets, b => Assert.True(b.velocity.x < -5f));
        Assert.All(bullets, b => Assert.False(b.GetComponent<AudioSource>().enabled));
        // The camera has moved, which shows the ScreenShaker was shaken by the volley.
        Assert.NotEqual(Vector3.zero, shaker.transform.localPosition);
    }

    [Fact]
    public void AUfoLaserShootsDownWithFallOffOncePerCooldown()
    {
        Add<ScreenShaker>(Make("Camera")).tag = "ScreenShaker";
        GameObject target = Target("Target", 0, 5f, 0);
        GameObject ufo = Make("Ufo", 0, 4.5f);
        Add<LineRenderer>(ufo);
        // maxSpreadAngle 0 keeps the beam straight down from gunEnd.
        Add<UFOLaser>(ufo, u => { u.gunEnd = ufo.transform; u.myUFO = ufo; u.myLayerMask = 1 << Shootable; u.maxSpreadAngle = 0; });
        Run(0.9f);
        Assert.Equal(5f, target.GetComponent<HealthScript>().healthPoints);
        // The first shot lands between 0.9 and 1.1 s.
        Run(0.2f);
        // 4 units down to the target's top: 40% less than 1.
        Assert.Equal(4.4f, target.GetComponent<HealthScript>().healthPoints, 3);
        // The beam's end point at y 0.5 is where it meets the target's top.
        Assert.Equal(0.5f, ufo.GetComponent<LineRenderer>().GetPosition(1).y, 3);
        Run(1f);
        // One second later a second shot takes another 0.6.
        Assert.Equal(3.8f, target.GetComponent<HealthScript>().healthPoints, 3);
        ufo.transform.position = new Vector3(0, 14.5f, 0);
        Run(1f);
        // Raised to 14.5, the UFO is 14 above the target's top and deals nothing in a further
        // second.
        Assert.Equal(3.8f, target.GetComponent<HealthScript>().healthPoints, 3);
    }

    [Fact]
    public void ATankFiresItsShotsAndMirrorsThemWhenTurned()
    {
        GameObject shell = Host.Prefab("Shell");
        shell.tag = "Bullet";
        Add<Rigidbody>(shell);
        GameObject tank = Make("Tank");
        // Turned 180° about y, the tank faces -x, so its shells land on that side.
        tank.transform.rotation = Quaternion.Euler(0, -180, 0);
        Add<TankShootScript>(tank, t => { t.myProjectile = shell.GetComponent<Rigidbody>(); t.gunEnd = tank.transform; t.cooldown = 0.5f; t.numberOfShots = 2; });
        Run(0.45f);
        // With a cooldown of 0.5, no shot is due yet.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Run(1.5f);
        GameObject[] shells = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Equal(2, shells.Length);
        // After 1.95 s exactly two shells exist, both past x = −1 on the turned tank's side.
        Assert.All(shells, s => Assert.True(s.transform.position.x < -1f));
    }
}

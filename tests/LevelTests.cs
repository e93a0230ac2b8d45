/*
 * Tests level objects with a Walker player that has a CharacterController and an Animator. The
 * player starts at x = -5 and is teleported onto trigger boxes made by Trigger at y = 1. Most
 * steps set the player's position directly and then step frames, so a trigger reacts when the
 * player's collider appears inside it. Covered objects are tile spawning and teleports, one-shot
 * activate and deactivate triggers, alarm lights, the laser line, thunder, coconuts and fragments,
 * and platform and display helpers.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    static GameObject Walker()
    {
        // Starting at x = -5 keeps the player clear of the triggers at x = 0 until a test moves it
        // there.
        GameObject player = Make("Player", -5, 1);
        player.tag = "Player";
        Add<CharacterController>(player);
        Add<Animator>(player);
        return player;
    }

    static GameObject Trigger(string name, float x)
    {
        GameObject go = Make(name, x, 1);
        Add<BoxCollider>(go, b => b.isTrigger = true);
        return go;
    }

    [Fact]
    public void AnEndlessTileSpawnsOnceAndItsExitTeleportsThePlayer()
    {
        GameObject player = Walker();
        // The light starts at angle 50, so the later check for 120 shows that the teleport changed
        // it.
        Add<PlayerLight>(Make("Light"), l => l.currentAngle = 50).gameObject.AddComponent<Light>();
        CurrentTileManager tiles = Add<CurrentTileManager>(Make("Tiles"));
        GameObject tile = Host.Prefab("Tile");
        Add<PlayerTeleportExit>(Make("Exit", 3, 1, tile.transform));
        GameObject current = Make("Current");
        // The tile spawns at x = 40, and its exit sits 3 units in, so the teleported player lands
        // at x = 43.
        GameObject spawnAt = Make("SpawnAt", 40, 0, current.transform);
        GameObject spawner = Trigger("Spawner", 0);
        spawner.transform.parent = current.transform;
        Add<SpawnTileOnPlayerTrigger>(spawner, s => { s.spawnLocation = spawnAt.transform; s.possibleTilesToSpawn = new[] { tile }; });
        Add<PlayerTeleporterEntrance>(Trigger("Entrance", 0));
        // One frame runs before the player moves, so the components are set up before the move
        // makes the player enter the triggers.
        Host.RunFrame();
        player.transform.position = new Vector3(0, 1, 0);
        Run(1f);
        Assert.True(player.GetComponent<Animator>().GetBool("EnterDoor"));
        Assert.Same(current, tiles.currentTile);
        // One second after entering, the player is still at x = 0: the teleport waits while the
        // EnterDoor animation flag is set.
        Assert.Equal(0f, player.transform.position.x);
        Run(1f);
        Assert.Equal(43f, player.transform.position.x, 3);
        Assert.Equal(120f, Object.FindObjectOfType<PlayerLight>().currentAngle);
        // Leaving and re-entering the spawner must still leave a single Tile clone, so a tile
        // spawns only once.
        player.transform.position = new Vector3(-5, 1, 0);
        Run(0.1f);
        player.transform.position = new Vector3(0, 1, 0);
        Run(0.1f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Tile(Clone)");
    }

    [Fact]
    public void PlayerTriggersSwitchObjectsOnceAndAlarmLightsStayOn()
    {
        GameObject player = Walker();
        GameObject hidden = Make("Hidden"), shown = Make("Shown"), lamp = Make("Lamp");
        hidden.SetActive(false);
        Add<ActivateObjectsOnTrigger>(Trigger("On", 0), a => a.objectsToActivate = new[] { hidden, null });
        Add<DeactivateObjectsOnPlayerTrigger>(Trigger("Off", 0), d => d.objectsToActivate = new[] { shown });
        Add<AlarmLight>(Make("Alarm"), a => a.myLight = lamp);
        Add<AlarmLightManager>(Make("Alarms"), m => m.alarmLights = new[] { GameObject.Find("Alarm"), null });
        Host.RunFrame();
        player.transform.position = new Vector3(0, 1, 0);
        Host.RunFrame();
        Assert.True(hidden.activeSelf);
        Assert.False(shown.activeSelf);
        // Both objects are switched off again. Re-entering must not reactivate hidden, while the
        // alarm lights turn the lamp back on.
        hidden.SetActive(false);
        lamp.SetActive(false);
        player.transform.position = new Vector3(-5, 1, 0);
        Host.RunFrame();
        player.transform.position = new Vector3(0, 1, 0);
        Host.RunFrame();
        Assert.False(hidden.activeSelf);
        Assert.True(lamp.activeSelf);

        GameObject upper = Make("Upper", 1, 4), lower = Make("Lower", 1, 0);
        LineRenderer beam = Add<LineRenderer>(Make("Beam"));
        Add<DoorLaserLineRenderer>(beam.gameObject, d => { d.upperEnd = upper.transform; d.lowerEnd = lower.transform; });
        Host.RunFrame();
        // Moving the upper end after setup must move line point 0, so the beam follows its ends
        // every frame.
        upper.transform.position = new Vector3(2, 5, 0);
        Host.RunFrame();
        Assert.Equal(new Vector3(2, 5, 0), beam.GetPosition(0));
        // The sorting layer name is checked exactly as spelled.
        Assert.Equal("Plattform", beam.sortingLayerName);
    }

    [Fact]
    public void ThunderFlashesAfterItsTriggerUntilTheOtherOneStopsIt()
    {
        GameObject player = Walker();
        GameObject sound = Host.Prefab("Thunder");
        sound.tag = "Thunder";
        GameObject sky = Make("Sky");
        Light flash = Add<Light>(sky, l => l.enabled = false);
        Add<ThunderAndLightning>(sky, t => { t.minPause = 0.5f; t.maxPause = 1f; t.minDuration = 0.1f; t.maxDuration = 0.2f; t.thunderSoundPrefabs = new[] { sound }; });
        Add<ThunderActivatorTrigger>(Trigger("Start", 0));
        Add<ThunderActivatorTrigger>(Trigger("Stop", 5), t => t.activateThunder = false);
        // For two seconds before the player reaches Start, no thunder sound is created.
        Run(2f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Thunder"));
        player.transform.position = new Vector3(0, 1, 0);
        bool flashed = false;
        for (int i = 0; i < 300; i++)
        {
            Host.RunFrame();
            flashed |= flash.enabled;
        }
        Assert.True(flashed);
        int thunders = GameObject.FindGameObjectsWithTag("Thunder").Length;
        // Pauses of 0.5 to 1 and flashes of 0.1 to 0.2 over 300 frames are expected to give 3 to
        // 10 thunder sounds.
        Assert.InRange(thunders, 3, 10);
        player.transform.position = new Vector3(5, 1, 0);
        Run(4f);
        // After the Stop trigger at x = 5, at most one more sound may appear, and the flash must
        // end switched off.
        Assert.InRange(GameObject.FindGameObjectsWithTag("Thunder").Length, thunders, thunders + 1);
        Assert.False(flash.enabled);
    }

    [Fact]
    public void CoconutsSplitOnPlatformsAndFragmentsFlyApartThenVanish()
    {
        GameObject half = Host.Prefab("Half");
        half.tag = "Half";
        Add<Rigidbody>(half);
        // Each half destroys itself after 1 second, which is why the second check finds none.
        Add<WaitAndDestroy>(half, w => w.deathTimer = 1f);
        GameObject coconut = Make("Coconut", 0, 3);
        Add<SphereCollider>(coconut, c => c.isTrigger = true);
        Add<Rigidbody>(coconut);
        Add<CoconutSplit>(coconut, c => c.coconutHalf = half);
        Block("Platform", 0, 0, 4, 1);
        Run(1f);
        Assert.True(coconut == null);
        GameObject[] halves = GameObject.FindGameObjectsWithTag("Half");
        Assert.Equal(2, halves.Length);
        // A negative product of the two x velocities means the halves fly in opposite directions.
        Assert.True(halves[0].GetComponent<Rigidbody>().velocity.x * halves[1].GetComponent<Rigidbody>().velocity.x < 0);
        Run(1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Half"));

        // Five fragments reuse the half prefab, so their count and speeds are read through the
        // Half tag.
        Add<FragmentSpawner>(Make("Rock"), f => { f.spawningObject = half; f.numberOfObjects = 5; f.objectForce = 100; });
        Host.RunFrame();
        Assert.All(GameObject.FindGameObjectsWithTag("Half"), h => Assert.InRange(h.GetComponent<Rigidbody>().velocity.magnitude, 1.8f, 2.2f));
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Half").Length);
    }

    [Fact]
    public void PlatformAndDisplayHelpers()
    {
        GameObject android = Make("Android"), ios = Make("IOS"), phone = Make("Phone");
        Add<DisableObjectIfNotAndroid>(android);
        Add<DisableObjectIfNotIOS>(ios);
        Host.RunFrame();
        // The default platform is neither Android nor iOS, so both objects disable themselves.
        Assert.False(android.activeSelf || ios.activeSelf);
        // The phone object is created after the platform switch, so its DisableObjectIfNotIOS sees
        // iPhone and leaves it active.
        Host.SetPlatform(RuntimePlatform.IPhonePlayer);
        Add<DisableObjectIfNotIOS>(phone);
        Material shared = new Material(Shader.Find("Standard"));
        Add<MeshRenderer>(phone).material = shared;
        Shader iosShader = Shader.Find("Mobile");
        Add<ApplyShaderIfIOS>(phone, a => a.iOSShader = iosShader);
        Add<FPSDisplay>(phone);
        Add<TextMeshProUGUI>(phone);
        Add<TippsTexts>(phone, t => t.textExamples = new[] { "Jump on crates" });
        Add<SetAnimatorPlayBackSpeed>(phone, s => s.speed = 1.5f).gameObject.AddComponent<Animator>();
        Sprite a = new Sprite(), b = new Sprite();
        Add<SpriteRenderer>(phone);
        Add<SpriteSwitcher>(phone, s => { s.SpriteFrames.Add(a); s.SpriteFrames.Add(b); s.Interval = 0.5f; });
        Run(2f);
        Assert.True(phone.activeSelf);
        Assert.Same(iosShader, phone.GetComponent<MeshRenderer>().material.shader);
        // The renderer's own material gets the iOS shader while the shared material keeps
        // Standard.
        Assert.Equal("Standard", shared.shader.name);
        // One frame of 1/60 second gives 1000/60 = 16.7 ms and 60 fps in the label.
        Assert.Equal("16.7 ms (60 fps)", Host.GuiLabels[0]);
        Assert.Equal("Jump on crates", phone.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1.5f, phone.GetComponent<Animator>().speed);
        Sprite shown = phone.GetComponent<SpriteRenderer>().sprite;
        // With an interval of 0.5, another half second must switch the sprite to the other frame.
        Run(0.5f);
        Assert.NotSame(shown, phone.GetComponent<SpriteRenderer>().sprite);
        SpAtlas atlas = ScriptableObject.CreateInstance<SpAtlas>();
        Assert.True(atlas.Dirty && atlas.DefaultTrim);
        Assert.Empty(atlas.Sources);
    }
}

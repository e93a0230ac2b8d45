/*
 * Tests player-facing features. Touch input goes through a camera-mounted TouchInputSender. The
 * death flow has an optional extra-life video offer and a score panel. Pickups and the player
 * light are also checked. DeathScene builds the UI objects, managers and canvases the death flow
 * uses, plus spikes at x = 3 that kill on contact. Tests reach the spikes by holding the right
 * arrow.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Maps world units to pixels at 108 per unit around the centre (960, 540), so (-6, 3) becomes
    /// (312, 864).
    /// </summary>
    static Vector2 Screen(float x, float y) { return new Vector2(960 + x * 108, 540 + y * 108); }

    [Fact]
    public void TouchButtonsMoveAndJumpThePlayer()
    {
        GameObject player = Player();
        GameObject camera = Make("Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        Add<TouchInputSender>(camera);
        GameObject left = Make("Left", -6, 3), jump = Make("Jump", 6, 3);
        Add<BoxCollider>(left);
        Add<TouchInputMoveLeft>(left);
        Add<BoxCollider>(jump);
        Add<TouchInputJump>(jump);
        Run(0.2f);
        Host.HoldTouches(Screen(-6, 3));
        Run(0.5f);
        Assert.True(player.transform.position.x < -2f);
        // After the touch ends, the player stops: x stays the same between the two later reads.
        Host.HoldTouches();
        Run(1f);
        float x = player.transform.position.x;
        Run(0.3f);
        Assert.Equal(x, player.transform.position.x);
        Host.HoldTouches(Screen(6, 3));
        Run(0.2f);
        Host.HoldTouches();
        Assert.True(player.transform.position.y > 2.5f);
    }

    static GameObject DeathScene(GameObject player, bool extraLife)
    {
        // The preset score of 7 and crystal score of 2 are what the score panel and the new
        // highscore later show.
        Add<ScoreCounter>(Text<TextMeshProUGUI>("ScoreText").gameObject, s => { s.score = 7; s.crystalScore = 2; });
        GameObject light = Make("PlayerLight");
        light.tag = "PlayerLight";
        Add<Light>(light);
        Add<PlayerLight>(light);
        if (extraLife)
        {
            GameObject manager = Make("ExtraLifeManager");
            Add<ExtraLifeManager>(manager);
            GameObject offer = Make("Offer", 0, 0, manager.transform);
            Add<Animator>(offer);
            Add<AnimatorControl>(offer);
            // The offer counts down 3 seconds, which the second test relies on.
            Add<ExtraLifeForVideoButton>(offer, b => b.countdownTime = 3f);
        }
        Make("AbilityCanvas");
        Make("_GameplayMusicPlayer");
        Add<ScoreCanvas>(Make("ScoreCanvas"), c => { c.scoreCounter = Object.FindObjectOfType<ScoreCounter>(); c.scoreText = Text<TextMeshProUGUI>("Score"); c.crystalScoreText = Text<TextMeshProUGUI>("CrystalScore"); c.highscoreText = Text<TextMeshProUGUI>("Highscore"); });
        GameObject loot = Make("LootButton");
        Add<Button>(loot);
        // The price 5 equals the 5 crystals the first test saves, so the loot button is expected
        // to be interactable there.
        Add<LootButton>(loot, l => l.price = 5);
        Add<Animator>(Make("ScorePanel"));
        Add<ScorePanel>(GameObject.Find("ScorePanel"));
        GameObject spikes = Make("Spikes", 3, 1);
        Add<BoxCollider>(spikes, b => b.isTrigger = true);
        Add<KillPlayerOnTrigger>(spikes);
        return spikes;
    }

    [Fact]
    public void AWatchedVideoGivesTheSecondChanceAndTheNextDeathEndsTheRun()
    {
        GameObject player = Player();
        DeathScene(player, true);
        PlayerPrefs.SetInt("Crystals", 5);
        Host.Hold(KeyCode.RightArrow);
        Run(1f);
        // The first death disables movement and opens the offer instead of ending the run.
        Assert.False(player.GetComponent<PlayerMovementScript>().enabled);
        Assert.True(GameObject.Find("Offer").GetComponent<Animator>().GetBool("isOpen"));
        // Watching the video uses up the extra life and lets the player walk back left.
        GameObject.Find("Offer").GetComponent<ExtraLifeForVideoButton>().ShowVideo();
        Assert.False(Object.FindObjectOfType<ExtraLifeManager>().extraLifeAvailable);
        Host.Hold(KeyCode.LeftArrow);
        Run(1f);
        Assert.True(player.transform.position.x < 0);
        Host.Hold();
        Run(3f);
        Assert.False(GameObject.Find("ScorePanel").GetComponent<Animator>().GetBool("isOpen"));

        // The second death has no extra life left. It sets isDead, removes AbilityCanvas, and one
        // second later opens the score panel.
        Host.Hold(KeyCode.RightArrow);
        Run(1.5f);
        Assert.True(player.GetComponent<Animator>().GetBool("isDead"));
        Assert.Null(GameObject.Find("AbilityCanvas"));
        Run(1f);
        Assert.True(GameObject.Find("ScorePanel").GetComponent<Animator>().GetBool("isOpen"));
        Assert.Equal("7", GameObject.Find("Score").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("2", GameObject.Find("CrystalScore").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(7, PlayerPrefs.GetInt("Highscore"));
        Assert.True(GameObject.Find("LootButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheRunEndsWhenTheOfferRunsOutOrThereIsNoExtraLife()
    {
        GameObject player = Player();
        DeathScene(player, true);
        // A stored highscore of 9 beats the run's 7, so the Highscore text must stay "9".
        PlayerPrefs.SetInt("Highscore", 9);
        Host.Hold(KeyCode.RightArrow);
        // At 3 seconds the offer is still running; the player is dead by 4 seconds, once the
        // countdown has expired.
        Run(3f);
        Assert.False(player.GetComponent<Animator>().GetBool("isDead"));
        Run(1f);
        Assert.True(player.GetComponent<Animator>().GetBool("isDead"));
        Run(1f);
        Assert.Equal("9", GameObject.Find("Highscore").GetComponent<TextMeshProUGUI>().text);
        Assert.False(GameObject.Find("LootButton").GetComponent<Button>().interactable);
        // Calling ShowVideo after the run has ended must not revive the player; x stays put.
        GameObject.Find("Offer").GetComponent<ExtraLifeForVideoButton>().ShowVideo();
        float x = player.transform.position.x;
        Run(0.5f);
        Assert.Equal(x, player.transform.position.x);

        // Without an ExtraLifeManager, touching the spikes ends the run within one second.
        Host.Reset();
        player = Player();
        DeathScene(player, false);
        Host.Hold(KeyCode.RightArrow);
        Run(1f);
        Assert.True(player.GetComponent<Animator>().GetBool("isDead"));
    }

    [Fact]
    public void PickupsGiveNightVisionAndCrystals()
    {
        GameObject player = Player();
        Add<ScoreCounter>(Text<TextMeshProUGUI>("ScoreText").gameObject);
        TextMeshProUGUI weaponText = Text<TextMeshProUGUI>("WeaponText");
        TextMeshProUGUI crystals = Text<TextMeshProUGUI>("Crystals");
        Add<CrystalTextScript>(crystals.gameObject);
        GameObject nightVision = Make("NightVision");
        Add<NightVision>(nightVision, n => n.duration = 2f);
        nightVision.SetActive(false);
        Add<CollectBonusItem>(player, c => { c.weaponText = weaponText.gameObject; c.nightVision = nightVision; });
        // Starting from 4 saved crystals, the crystal pickup must make the text show "5".
        PlayerPrefs.SetInt("Crystals", 4);
        foreach (string tag in new[] { "BonusNightVision", "Crystal" })
        {
            GameObject pickup = Make(tag, 0, 1);
            pickup.tag = tag;
            Add<BoxCollider>(pickup, b => b.isTrigger = true);
        }
        Run(0.5f);
        Assert.True(nightVision.activeSelf);
        Assert.Equal("Night Vision", weaponText.text);
        // The night-vision pickup is expected to raise "TotalCrates" to 1 and the score to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCrates"));
        Assert.Equal("5", crystals.text);
        Assert.Equal(1, Object.FindObjectOfType<ScoreCounter>().score);
        Assert.Equal(1, Object.FindObjectOfType<ScoreCounter>().crystalScore);
        Assert.Null(GameObject.Find("Crystal"));
        // Night vision lasts 2 seconds, so it is inactive two seconds after the pickup.
        Run(2f);
        Assert.False(nightVision.activeSelf);
    }

    [Fact]
    public void AMissingCrystalCounterStillSavesTheCrystal()
    {
        GameObject player = Player();
        Add<ScoreCounter>(Text<TextMeshProUGUI>("ScoreText").gameObject);
        // No CrystalTextScript exists here, yet the saved crystal count must still become 1.
        Add<CollectBonusItem>(player);
        GameObject crystal = Make("Crystal", 0, 1);
        crystal.tag = "Crystal";
        Add<BoxCollider>(crystal, b => b.isTrigger = true);
        Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("Crystals"));
    }

    [Fact]
    public void ThePlayerLightDimsOnceActivatedAndGrowsAndResets()
    {
        GameObject player = Player();
        GameObject lamp = Make("Lamp", 0, 1, player.transform);
        lamp.tag = "PlayerLight";
        Add<SphereCollider>(lamp, c => c.isTrigger = true);
        Add<Light>(lamp);
        PlayerLight light = Add<PlayerLight>(lamp, l => { l.maxColor = Color.white; l.minColor = Color.red; });
        Image indicator = Add<Image>(Make("Indicator"));
        Add<PlayerLightIndicator>(indicator.gameObject);
        Run(2f);
        // Without an activation, the light holds at its full 120 degrees and the indicator is
        // full.
        Assert.Equal(120f, lamp.GetComponent<Light>().spotAngle);
        Assert.Equal(1f, indicator.fillAmount);
        GameObject activation = Make("Activation", 0, 1);
        activation.tag = "SpotLightActivation";
        Add<BoxCollider>(activation, b => b.isTrigger = true);
        Run(20f);
        float dimmed = lamp.GetComponent<Light>().spotAngle;
        Assert.InRange(dimmed, 41f, 115f);
        // The indicator fill is the angle over 120; for example, 90 degrees would give 0.75.
        Assert.Equal(dimmed / 120f, indicator.fillAmount, 3);
        Assert.NotEqual(Color.white, lamp.GetComponent<Light>().color);
        // IncreaseAngle(5) is expected to add 10 degrees, and a large increase is capped at 120.
        light.IncreaseAngle(5);
        Assert.Equal(dimmed + 10f, light.currentAngle, 3);
        light.IncreaseAngle(100);
        Assert.Equal(120f, light.currentAngle);
        // After a reset, 60 more seconds are expected to dim the light below the earlier dimmed
        // angle.
        light.ResetLight();
        Run(60f);
        Assert.True(lamp.GetComponent<Light>().spotAngle < dimmed);
    }
}

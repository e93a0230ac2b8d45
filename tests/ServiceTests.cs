/*
 * Drives the sign-in button and targets, the sound and pitch scripts and the weapon shop through
 * scenes built on SceneTest. The tests check what these leave behind in PlayerPrefs, the
 * PlayGamesPlatform instance, the audio mixer and the UI widgets. Each test arranges its objects
 * and runs a frame before acting. It then acts through public methods or ApplyDamage and runs
 * frames long enough for timed effects before asserting. Button, Target and Shop are shared
 * builders: Target puts one component on a shootable HealthScript object, and Shop sets up a store
 * with a shotgun under the selector.
 */
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : SceneTest
{
    /// <summary>
    /// Returns a Button on a new object that also carries an Image, whose colour the sign-in test
    /// reads to see the connection state.
    /// </summary>
    static Button Button(string name)
    {
        GameObject go = Make(name);
        Add<Image>(go);
        return Add<Button>(go);
    }

    [Fact]
    public void SigningInReportsTheAchievementsReachedAndSigningOutForgetsIt()
    {
        // With 400 reds and 300 crates saved, sign-in is expected to report exactly three
        // achievements: both reds steps up to 400 and the crates step at 300.
        PlayerPrefs.SetInt("RedsKilled", 400);
        PlayerPrefs.SetInt("TotalCrates", 300);
        Button achievements = Button("Achievements"), leaderboard = Button("Leaderboard");
        // The leaderboard button is expected to follow the sign-in state: interactable once signed
        // in, not after signing out.
        Add<LeaderboardButton>(leaderboard.gameObject);
        GameObject go = Button("SignIn").gameObject;
        Text text = Add<Text>(go);
        GooglePlaySignInButton signIn = Add<GooglePlaySignInButton>(go, b => { b.noAdsButton = Button("NoAds"); b.achievementsButton = achievements; b.myText = text; });
        // One frame before any call: signed out, the achievements button is locked and the sign-in
        // image is red.
        Host.RunFrame();
        Assert.False(achievements.interactable);
        Assert.Equal(Color.red, go.GetComponent<Image>().color);
        // SignInOrOutNow toggles, so this call signs in and the same call further down signs out.
        signIn.SignInOrOutNow();
        Host.RunFrame();
        Assert.True(Social.localUser.authenticated);
        Assert.True(achievements.interactable && leaderboard.interactable);
        Assert.Equal("Connected", text.text);
        // Keys are sorted so the check does not depend on the order in which the reports were
        // sent.
        Assert.Equal(new[] { "ACHIEVEMENT_ID_CRATES_300", "ACHIEVEMENT_ID_REDS_100", "ACHIEVEMENT_ID_REDS_400" }, PlayGamesPlatform.Instance.ReportedProgress.Keys.OrderBy(k => k));
        // The saved 1 records the choice to be signed in; signing out stores 0, and the next test
        // uses a saved 1 to sign in at start.
        Assert.Equal(1, PlayerPrefs.GetInt("AuthenticateUser"));
        signIn.SignInOrOutNow();
        Host.RunFrame();
        Assert.False(leaderboard.interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("AuthenticateUser"));
    }

    [Fact]
    public void ARefusedSignInSaysSoAndASavedOneSignsInAtStart()
    {
        // RefuseSignIn makes the platform fail every sign-in until it is cleared.
        PlayGamesPlatform.Instance.RefuseSignIn = true;
        GameObject go = Button("SignIn").gameObject;
        Text text = Add<Text>(go);
        GooglePlaySignInButton signIn = Add<GooglePlaySignInButton>(go, b => { b.noAdsButton = Button("NoAds"); b.achievementsButton = Button("Achievements"); b.myText = text; });
        Host.RunFrame();
        signIn.SignInNow();
        Assert.Equal("Connecting failed", text.text);
        // A failed attempt only changes the text; AuthenticateUser is left unset rather than
        // written as 0.
        Assert.False(PlayerPrefs.HasKey("AuthenticateUser"));

        PlayGamesPlatform.Instance.RefuseSignIn = false;
        // With a saved 1, a second sign-in button signs in during its first frame without any
        // method being called.
        PlayerPrefs.SetInt("AuthenticateUser", 1);
        Add<GooglePlaySignInButton>(Button("Again").gameObject, b => { b.noAdsButton = Button("NoAds2"); b.achievementsButton = Button("Achievements2"); b.myText = text; });
        Host.RunFrame();
        Assert.True(Social.localUser.authenticated);
    }

    /// <summary>
    /// Unity defers Awake on an inactive object, so HealthScript and T wake only when it is
    /// activated, with their fields already set. destroyOnDeath false keeps the object alive so its
    /// respawn can be checked.
    /// </summary>
    static HealthScript Target<T>(string name, System.Action<T> set = null) where T : MonoBehaviour
    {
        GameObject go = Make(name);
        go.layer = Shootable;
        go.SetActive(false);
        Add<SpriteRenderer>(go);
        HealthScript health = Add<HealthScript>(go, h => h.destroyOnDeath = false);
        Add<T>(go, set);
        go.SetActive(true);
        return health;
    }

    [Fact]
    public void ShootingTheSignInTargetSignsInPostsTheHighscoreOnceAndRespawns()
    {
        // The highscore of 42 should reach the leaderboard on the first sign-in through the
        // target.
        PlayerPrefs.SetInt("Highscore", 42);
        GameObject door = Make("Door");
        // The door starts activated; a successful sign-in through the target is expected to turn
        // it off.
        Add<Animator>(door).SetBool("DoorActivated", true);
        HealthScript target = Target<GooglePlaySignInTarget>("SignInTarget", t => { t.myText = Add<TextMeshPro>(Make("Label")); t.googlePlaySymbol = Add<SpriteRenderer>(Make("G")); t.achievementsSymbol = Add<SpriteRenderer>(Make("A")); t.blockingDoor = door; });
        Host.RunFrame();
        // A hit of 1 kills the target, and its death triggers the sign-in.
        target.ApplyDamage(1);
        Run(0.5f);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(42, PlayGamesPlatform.Instance.ReportedScores["LEADERBOARD_ID_HIGHSCORE"]);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstLeaderBoardPost"));
        Assert.False(door.GetComponent<Animator>().GetBool("DoorActivated"));
        // While dead the target hides its sprite and leaves the shootable layer, so it cannot be
        // hit again.
        Assert.False(target.GetComponent<SpriteRenderer>().enabled);
        Assert.NotEqual(Shootable, target.gameObject.layer);
        // By about 1.7 seconds after the hit it is back: visible, shootable and alive.
        Run(1.2f);
        Assert.True(target.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(Shootable, target.gameObject.layer);
        Assert.False(target.isDead);
        // A second kill while signed in signs out and shows Disconnected on the label.
        target.ApplyDamage(1);
        Run(0.1f);
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("Disconnected", Object.FindObjectOfType<TextMeshPro>().text);
        // Raising the highscore to 50 and signing in again still leaves 42 posted, because
        // FirstLeaderBoardPost is already 1.
        PlayerPrefs.SetInt("Highscore", 50);
        Run(1.5f);
        target.ApplyDamage(1);
        Run(0.1f);
        Assert.Equal(42, PlayGamesPlatform.Instance.ReportedScores["LEADERBOARD_ID_HIGHSCORE"]);
    }

    [Fact]
    public void TheAchievementsAndLeaderboardTargetsOpenTheirScreenAndRespawn()
    {
        HealthScript achievements = Target<ShowAchievementsTarget>("Achievements");
        HealthScript leaderboard = Target<ShowLeaderboardTarget>("Leaderboard");
        // The menu and button methods are called directly, apart from the targets, to show the
        // same screens.
        Add<ShowAchievements>(Make("Menu")).ShowAchievementsNow();
        Add<LeaderboardsGeneralButton>(Button("All").gameObject).ShowAllLeaderboards();
        achievements.ApplyDamage(1);
        leaderboard.ApplyDamage(1);
        Run(1f);
        // One second after the hits the achievements target is still hidden; by 2.1 seconds both
        // are back at their health of 1.
        Assert.False(achievements.GetComponent<SpriteRenderer>().enabled);
        Run(1.1f);
        Assert.Equal(1f, achievements.healthPoints);
        Assert.Equal(1f, leaderboard.healthPoints);
        Assert.Equal(Shootable, leaderboard.gameObject.layer);
    }

    [Fact]
    public void ShootingTheSoundTargetFadesTheMixerOutAndSavesTheChoice()
    {
        AudioMixer mixer = new AudioMixer();
        TextMeshPro label = Add<TextMeshPro>(Make("Label"));
        // The label is set during setup, without a frame: MusicOn defaults to 1, and the <br> in
        // the text is shown as a newline.
        HealthScript target = Target<SoundOnOffMixer>("Sound", s => { s.masterMixer = mixer; s.valueToChange = "Music"; s.playerPrefsKey = "MusicOn"; s.soundOnOffText = label; s.soundOnText = "Music<br>on"; s.soundOffText = "Music<br>off"; });
        Assert.Equal("Music\non", label.text);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        Host.RunFrame();
        target.ApplyDamage(1);
        Run(0.2f);
        Assert.Equal("Music\noff", label.text);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        // 0.2 seconds after the shot the level is part way through its fade, between -79 and 0.
        mixer.GetFloat("Music", out float fading);
        Assert.InRange(fading, -79f, 0f);
        Run(2f);
        mixer.GetFloat("Music", out float off);
        // Two more seconds bring it to -80, the level used for off, checked to one decimal place.
        Assert.Equal(-80f, off, 1);
        // Shooting again turns music back on, saves 1 and raises the level to within one decimal
        // of 1 in a second.
        target.ApplyDamage(1);
        Run(1f);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        mixer.GetFloat("Music", out float on);
        Assert.Equal(1f, on, 1);
    }

    [Fact]
    public void SoundsVaryInPitchAndHitsShareTheVolume()
    {
        AudioSource music = Add<AudioSource>(Make("Music"));
        Add<PitchVariation>(music.gameObject, p => p.keepSwitching = true);
        Host.RunFrame();
        float first = music.pitch;
        // Pitch is chosen around 1, within 0.05 either way, and with keepSwitching a new value
        // comes within 0.6 seconds.
        Assert.InRange(first, 0.95f, 1.05f);
        Run(0.6f);
        Assert.NotEqual(first, music.pitch);

        // 500 samples at 1000 Hz make a clip half a second long; the volume check after a
        // one-second wait relies on it having ended.
        AudioClip clip = AudioClip.Create("hit", 500, 1, 1000, false);
        GameObject explosion = Host.Prefab("Explosion");
        Add<AudioSource>(explosion);
        Add<ExplosionPlaySound>(explosion, e => e.explosionSound = clip);
        // Only the clone is expected to play its sound in its first frame.
        AudioSource boom = Object.Instantiate(explosion).GetComponent<AudioSource>();
        Host.RunFrame();
        Assert.True(boom.isPlaying);
        AudioSource[] sources = new AudioSource[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject crate = Make("Crate" + i, 3 * i, 0);
            Add<BoxCollider>(crate, b => b.isTrigger = true);
            sources[i] = Add<AudioSource>(crate);
            // Each crate has a trigger box that reacts to objects on the ground layer, so the
            // rocks placed below count as hits.
            Add<PlaySoundOnHit>(crate, p => { p.soundToPlay = clip; p.myLayerMask = 1 << Ground; });
        }
        Host.RunFrame();
        Block("Rock", 0, 0, 1, 1);
        Host.RunFrame();
        Block("Rock2", 3, 0, 1, 1);
        Host.RunFrame();
        // The first hit plays at full volume; a second hit while that clip is still playing gets
        // half, so 1 then 0.5.
        Assert.Equal(1f, sources[0].volume);
        Assert.Equal(0.5f, sources[1].volume);
        Assert.True(sources[1].isPlaying);
        // Destroying the second crate and waiting past the clip's length should leave no hit sound
        // running.
        Object.Destroy(sources[1].gameObject);
        Run(1f);
        // The rock is removed and placed again so the first crate gets a fresh hit, which is back
        // at full volume.
        Object.Destroy(GameObject.Find("Rock"));
        Host.RunFrame();
        Block("Rock", 0, 0, 1, 1);
        Host.RunFrame();
        Assert.Equal(1f, sources[0].volume);
    }

    /// <summary>
    /// Registers the Shotgun at 1.99 USD, shows the crystal count in CrystalsText and puts the grey
    /// shotgun sprite at x 5, clear of the selector. A frame later it is moved to the origin, into
    /// the selector's trigger, so the shop shows that weapon.
    /// </summary>
    static WeaponSpriteTrigger Shop(int crystals)
    {
        PlayerPrefs.SetInt("Crystals", crystals);
        IAPButton.IAPButtonStoreManager.Instance.StoreController.RegisterProduct("Shotgun", 1.99m, "USD");
        Add<StatisticsScoreText>(Add<TextMeshProUGUI>(Make("CrystalsText")).gameObject);
        Add<BuyIngameItem>(Make("Store"));
        GameObject weapon = Make("ShotgunSprite", 5, 0);
        weapon.tag = "UIWeapon";
        Add<BoxCollider2D>(weapon);
        Add<Image>(weapon);
        Add<Button>(weapon);
        Add<WeaponSpriteVisual>(weapon, v => { v.weaponNameUnlockable = "Shotgun"; v.weaponPriceCrystals = 10; v.greyScaleMaterial = new Material(Shader.Find("Grey")); });
        GameObject selector = Make("Selector");
        Add<BoxCollider2D>(selector, b => b.isTrigger = true);
        WeaponSpriteTrigger shop = Add<WeaponSpriteTrigger>(selector, s =>
        {
            s.textWeaponName = Add<TextMeshProUGUI>(Make("Name"));
            s.textPriceCrystal = Add<TextMeshProUGUI>(Make("PriceCrystal"));
            s.textPriceMoney = Add<TextMeshProUGUI>(Make("PriceMoney"));
            s.buyInfoText = Add<TextMeshProUGUI>(Make("Info"));
            s.buyInfoTextMoney = Add<TextMeshProUGUI>(Make("InfoMoney"));
            s.crystalImage = Make("CrystalImage");
            s.buyWithCrystalsButton = Button("BuyCrystals");
            s.buyWithMoneyButton = Button("BuyMoney");
            s.iapButtonWeapons = Add<IAPButton>(Make("IAP"));
        });
        Host.RunFrame();
        weapon.transform.position = Vector3.zero;
        Host.RunFrame();
        return shop;
    }

    [Fact]
    public void TheShopSellsTheSelectedWeaponForCrystalsButNotForAnUnpaidPurchase()
    {
        // 15 crystals against a price of 10, so the crystal button is expected to be interactable.
        WeaponSpriteTrigger shop = Shop(15);
        GameObject weapon = GameObject.Find("ShotgunSprite");
        Assert.Equal("Shotgun", shop.textWeaponName.text);
        Assert.Equal("10", shop.textPriceCrystal.text);
        Assert.Equal("1.99 USD", shop.textPriceMoney.text);
        Assert.True(shop.buyWithCrystalsButton.interactable);
        shop.SetBuyInfoTextMoney();
        Assert.Equal("Buy Shotgun for 1.99 USD?", shop.buyInfoTextMoney.text);

        // Purchases are unpaid unless set otherwise, so buying with money leaves the weapon locked
        // and grey and the money button showing.
        shop.BuyCurrentWeaponWithMoney();
        Run(1.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("Shotgun"));
        Assert.NotNull(weapon.GetComponent<Image>().material);
        Assert.True(shop.buyWithMoneyButton.gameObject.activeSelf);

        // 15 - 10 leaves 5 crystals, shown in CrystalsText. Unlocking removes the grey material
        // and hides the crystal button.
        shop.BuyCurrentWeaponWithCrystals();
        Assert.Equal(1, PlayerPrefs.GetInt("Shotgun"));
        Assert.Equal(5, PlayerPrefs.GetInt("Crystals"));
        Assert.Equal("5", GameObject.Find("CrystalsText").GetComponent<TextMeshProUGUI>().text);
        Assert.Null(weapon.GetComponent<Image>().material);
        Assert.False(shop.buyWithCrystalsButton.gameObject.activeSelf);
    }

    [Fact]
    public void TooFewCrystalsLockTheCrystalButtonAndAPaidPurchaseUnlocks()
    {
        WeaponSpriteTrigger shop = Shop(3);
        // 3 crystals are fewer than the price of 10, so the crystal button is locked.
        Assert.False(shop.buyWithCrystalsButton.interactable);
        // A paid purchase unlocks the shotgun without spending crystals: 3 remain and the money
        // button is hidden.
        IAPButton.IAPButtonStoreManager.Instance.StoreController.SetPurchasesPaid(true);
        shop.BuyCurrentWeaponWithMoney();
        Assert.Equal(1, PlayerPrefs.GetInt("Shotgun"));
        Assert.Equal(3, PlayerPrefs.GetInt("Crystals"));
        Assert.False(shop.buyWithMoneyButton.gameObject.activeSelf);
    }
}

/*
 * Plays the game end to end under xUnit through Program.Do, the same interpreter the console uses.
 * It asserts on the loaded scene, components, PlayerPrefs and the two audio sources. The
 * constructor starts every test from a fresh first launch. Engine and the Messenger listeners are
 * static and shared, so parallel runs are turned off for the assembly. Helpers find objects by
 * name, and Play brings a test from launch into gameplay with the player on the floor.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game with no saved PlayerPrefs and drives it as the start does.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // A test that needs a later launch calls Engine.Reset and Scenes.Start again but not
        // DeleteAll, so the prefs saved so far carry over.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Start();
    }

    private static void Do(params string[] commands)
    {
        foreach(string command in commands)
            Assert.True(Program.Do(command), command);
    }

    private static void Play()
    {
        // 1.6 s gets past the intro, which is still up at 1.4 s. Start loads gameplay, and the
        // floor contact is what the jump tests rely on.
        Do("wait 1.6", "click Start", "touch Player Floor");
    }

    private static void InScene(string scene) => Assert.Equal(scene, SceneManager.loaded);
    private static GameObject Find(string name) => Engine.Find(name);
    private static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();
    /// <summary>
    /// Index 0 is the effects source and 1 the music source, in the order the intro builder adds
    /// them.
    /// </summary>
    private static AudioSource[] Sources => Find("AudioManager").GetComponents<AudioSource>();
    /// <summary>
    /// Takes the first SpriteRenderer on the object or its children, so for Player it reads the
    /// PlayerSprite child.
    /// </summary>
    private static string Sprite(string name) => Find(name).transform.GetComponentInChildren<SpriteRenderer>().sprite.name;
    private static string Score => Get<Text>("Score").text;
    private static Rigidbody2D Body => Get<Rigidbody2D>("Player");

    [Fact]
    public void FirstLaunchPlaysTheIntroIntoTheMenuAndStartPlaysTheGameplay()
    {
        // The intro is still showing at 1.4 s and the menu is up by 1.6 s. The menu track is
        // already set during the intro.
        Do("wait 1.4");
        InScene(Constants.SCENE_INTRO);
        Assert.Equal("menu music", Sources[1].clip.name);
        Do("wait 0.2");
        InScene(Constants.SCENE_MENU);
        Do("click Start");
        InScene(Constants.SCENE_GAMEPLAY);
        Assert.True(Sources[1].isPlaying);
        Assert.Equal("gameplay music", Sources[1].clip.name);
    }

    [Fact]
    public void ALaterLaunchGoesStraightToTheMenu()
    {
        // The prefs saved by the first run are kept, so the second launch reaches the menu within
        // 0.02 s instead of playing the intro.
        Do("wait 1.6");
        Engine.Reset();
        Scenes.Start();
        Do("wait 0.02");
        InScene(Constants.SCENE_MENU);
        Assert.Equal("menu music", Sources[1].clip.name);
    }

    [Fact]
    public void ReplayingTheIntroKeepsOneAudioManagerAndClearsTheFlag()
    {
        Do("wait 1.6");
        GameObject kept = Find("AudioManager");
        Do("click ReplayIntro");
        InScene(Constants.SCENE_INTRO);
        // Single fails if a second AudioManager appears, and Same checks that the one left is the
        // object from before the replay.
        Assert.Same(kept, Assert.Single(Engine.objects, g => g.GetComponent<AudioManager>()));
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.KEY_IS_REPLAYING_INTRO));
        Do("wait 1.6");
        InScene(Constants.SCENE_MENU);
    }

    [Fact]
    public void MenuOpensSettingsAndCreditsAndBackButtonsReturn()
    {
        Do("wait 1.6", "click Settings");
        InScene(Constants.SCENE_SETTINGS);
        Do("click Back");
        InScene(Constants.SCENE_MENU);
        Do("click Credits");
        InScene(Constants.SCENE_CREDITS);
        Do("click Back");
        InScene(Constants.SCENE_MENU);
    }

    [Fact]
    public void VolumeControlsSetAndSaveTheVolumesAndOpenAtTheSavedOnes()
    {
        Do("wait 1.6");
        // After the first run the music key holds 0.5, the starting volume the intro builder gives
        // the music source.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat(Constants.MESSAGE_CHANGE_BGM_VOLUME));
        Do("click Settings", "slide MusicVolume 0.3", "slide FxVolume 0.8");
        Assert.Equal(0.3f, Sources[1].volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat(Constants.MESSAGE_CHANGE_BGM_VOLUME));
        Assert.Equal(0.8f, Sources[0].volume);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat(Constants.MESSAGE_CHANGE_FX_VOLUME));
        // Reopening Settings builds new sliders, which must start at the saved 0.3.
        Do("click Back", "click Settings");
        Assert.Equal(0.3f, Get<Slider>("MusicVolume").value);
        // The relaunch runs no frame, so both volumes must already be set when the scene is built.
        Engine.Reset();
        Scenes.Start();
        Assert.Equal(0.3f, Sources[1].volume);
        Assert.Equal(0.8f, Sources[0].volume);
    }

    [Fact]
    public void TheAudioManagerOutlivesScenesAndPlaysAssignedEffects()
    {
        Do("wait 1.6");
        GameObject manager = Find("AudioManager");
        Do("click Start");
        Assert.Same(manager, Find("AudioManager"));
        foreach(string message in new[] { Constants.MESSAGE_AUDIO_SCRATCH, Constants.MESSAGE_AUDIO_DASH, Constants.MESSAGE_AUDIO_CRASH, Constants.MESSAGE_AUDIO_CAUSE_FALL })
            Messenger.Broadcast(message);
        // Tests never call Show, so played is never cleared. It holds every effect since the test
        // began: here exactly the four broadcast.
        Assert.Equal(new[] { "scratch", "dash", "crash", "cause fall" }, Sources[0].played.Select(c => c.name));
        // With dashSound set to null, the dash broadcast must play nothing, so the count stays at
        // 4.
        typeof(AudioManager).GetField("dashSound", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager.GetComponent<AudioManager>(), null);
        Messenger.Broadcast(Constants.MESSAGE_AUDIO_DASH);
        Assert.Equal(4, Sources[0].played.Count);
    }

    [Fact]
    public void WalkingFacesAndAnimatesAndSpaceJumps()
    {
        Play();
        // After 0.1 s of D the body moves right, the sprite child is turned 180 about y, and the
        // first walk frame shows. By 0.6 s the second frame shows.
        Do("hold D", "wait 0.1");
        Assert.True(Body.velocity.x > 0);
        Assert.Equal(180, Find("PlayerSprite").transform.localEulerAngles.y);
        Assert.Equal("walk 1", Sprite("Player"));
        Do("wait 0.5");
        Assert.Equal("walk 2", Sprite("Player"));
        Do("release D", "wait 1");
        Assert.Equal("stand", Sprite("Player"));
        Do("press Space");
        // A jump sets y velocity to exactly 20. The lateral jump sprite shows even with D
        // released.
        Assert.Equal(20, Body.velocity.y);
        Assert.Equal("lateral jump", Sprite("Player"));
    }

    [Fact]
    public void WalkingStopsAtMaxSpeedADashGoesPastItAndAnAirJumpIsRefused()
    {
        Play();
        Do("hold D", "wait 1");
        // One second of D reaches 10 and holds there.
        Assert.Equal(10, Body.velocity.x);
        // Pressing Space and then parting from the floor leaves the player in the air. Velocity is
        // then set by hand so y starts at 0, and the next Space must leave it at 0.
        Do("release D", "press Space", "part Player Floor");
        Body.velocity = new Vector2(10, 0);
        Do("press Space");
        Assert.Equal(0, Body.velocity.y);
        Do("press LeftShift");
        // The dash lifts x velocity past the walking cap of 10.
        Assert.True(Body.velocity.x > 10);
    }

    [Fact]
    public void ShelvesAreSolidFromAboveAndPassableOtherwise()
    {
        Play();
        Collider2D shelf = Get<Collider2D>("Shelf1");
        // Touched from below at (5, 2) the shelf stays a trigger. Standing on it at (5, 3.5) makes
        // it solid and allows a jump, and parting from it makes it a trigger again.
        Do("place Player 5 2", "touch Player Shelf1");
        Assert.True(shelf.isTrigger);
        Do("part Player Shelf1", "part Player Floor", "place Player 5 3.5", "touch Player Shelf1");
        Assert.False(shelf.isTrigger);
        Do("press Space");
        Assert.Equal(20, Body.velocity.y);
        Do("part Player Shelf1");
        Assert.True(shelf.isTrigger);
    }

    [Fact]
    public void HoldingSDropsThroughTheShelfBelow()
    {
        Play();
        Do("place Player 5 3.5", "touch Player Shelf1");
        Assert.False(Get<Collider2D>("Shelf1").isTrigger);
        Do("hold S");
        Assert.True(Get<Collider2D>("Shelf1").isTrigger);
    }

    [Fact]
    public void DashingPushesTheLastWayFacedForOneSecond()
    {
        Play();
        Do("press A");
        // Engine.frame is 0.05 only for the hold's frame and goes back to Engine.step for the
        // release. The expected -26.5, checked to one decimal, depends on this.
        Engine.frame = 0.05f;
        Do("hold LeftShift");
        Engine.frame = Engine.step;
        Do("release LeftShift");
        // Pressing A last makes the dash push toward negative x.
        Assert.Equal(-26.5f, Body.velocity.x, 1);
        Assert.Equal("dash", Sprite("Player"));
        Assert.Equal("dash", Sources[0].played.Last().name);
        // The dash ends between 0.9 s and 1 s after the release frame.
        Do("wait 0.9");
        Assert.True(Get<DashScript>("Player").isDashing);
        Do("wait 0.1");
        Assert.False(Get<DashScript>("Player").isDashing);
    }

    [Fact]
    public void ADashingTouchKnocksAnObjectDownAndTheFloorBreaksIt()
    {
        Play();
        // The dash must be under way when the vase is touched. The vase then shows its falling
        // sprite, the cause fall effect plays, and a second later it is below its start y of 3.5.
        Do("press LeftShift", "touch Player Vase");
        Assert.Equal("Vase falling", Sprite("Vase"));
        Assert.Equal("cause fall", Sources[0].played.Last().name);
        Do("wait 1");
        Assert.True(Find("Vase").transform.position.y < 3.5f);
        Do("touch Vase Floor");
        Assert.Equal("Vase broken", Sprite("Vase"));
        Assert.Equal("crash", Sources[0].played.Last().name);
        // One broken object scores 10 of the 30 shown as the target.
        Assert.Equal("Score: 10/30", Score);
    }

    [Fact]
    public void OnlyADashKnocksDownAndABrokenObjectScoresOnce()
    {
        Play();
        Do("touch Player Vase");
        // A touch without a dash leaves the default sprite. Only the touch that happens during the
        // dash knocks the vase down.
        Assert.Equal("Vase", Sprite("Vase"));
        Do("press LeftShift");
        Assert.Equal("Vase falling", Sprite("Vase"));
        // Touching the floor again after parting must not score a second time.
        Do("touch Vase Floor", "part Vase Floor", "touch Vase Floor");
        Assert.Equal("Score: 10/30", Score);
    }

    [Fact]
    public void TheTargetScoreWinsWhenTimeRunsOut()
    {
        Play();
        // The timer shows 119 right after Play, and 120 s of waiting runs it out.
        Assert.Equal("Time: 119", Get<Text>("Time").text);
        foreach(string name in new[] { "Vase", "Lamp", "Plate" })
            Do("press LeftShift", "touch Player " + name, "touch " + name + " Floor");
        Assert.Equal("Score: 30/30", Score);
        Do("wait 120");
        InScene(Constants.SCENE_WIN);
        Do("click Back");
        InScene(Constants.SCENE_MENU);
    }

    [Fact]
    public void AScoreBelowTheTargetLoses()
    {
        Play();
        // Adding 29 directly through the score message leaves the score one short of 30.
        Messenger<int>.Broadcast(Constants.MESSAGE_INCREASE_SCORE, 29);
        Do("wait 120");
        InScene(Constants.SCENE_LOSE);
    }

    [Fact]
    public void ZShowsTheKeysPanelAndFreezesTime()
    {
        Play();
        Assert.False(Find("KeysPanel").activeSelf);
        // With the panel open, 2 s of waiting leaves the clock at 119. After it closes, 1 s brings
        // it to 118.
        Do("press Z", "wait 2");
        Assert.True(Find("KeysPanel").activeSelf);
        Assert.Equal("Time: 119", Get<Text>("Time").text);
        Do("press Z", "wait 1");
        Assert.False(Find("KeysPanel").activeSelf);
        Assert.Equal("Time: 118", Get<Text>("Time").text);
    }

    [Fact]
    public void TenStrokesSlashTheCurtainAndFreeThePlayer()
    {
        Play();
        // Touching the target moves the player to the target's (20, 4), turns off walking and
        // dashing, and shows the hanging sprite.
        Do("place Player 18 1", "touch Player SlashTarget");
        Assert.Equal(new Vector3(20, 4, 0), Find("Player").transform.position);
        Assert.False(Get<Controller2D>("Player").enabled);
        Assert.False(Get<DashScript>("Player").enabled);
        Assert.Equal("hanging", Sprite("Player"));
        // The screen move of 200 right and 200 up gives Atan2(200, 200) = 45 degrees. The mark
        // copied at the area's position is turned 45 about z, checked to three decimals.
        Do("stroke 300 200 500 400");
        GameObject mark = Assert.Single(Engine.objects, g => g.name == "SlashMark(Clone)");
        Assert.Equal(new Vector3(20, 4, 0), mark.transform.position);
        Assert.Equal(45, mark.transform.localEulerAngles.z, 3);
        Assert.Equal("scratch", Sources[0].played.Last().name);
        // Nine more make ten strokes. The curtain then shows slashed, the marks are gone, and the
        // player is back at (18, 1), standing with Controller2D enabled.
        for(int i = 0; i < 9; i++)
            Do("stroke 300 200 500 400");
        Assert.Equal("slashed curtain", Sprite("SlashTarget"));
        Assert.DoesNotContain(Engine.objects, g => g.name == "SlashMark(Clone)");
        Assert.Equal(new Vector3(18, 1, 0), Find("Player").transform.position);
        Assert.True(Get<Controller2D>("Player").enabled);
        Assert.Equal("stand", Sprite("Player"));
    }

    [Fact]
    public void StrokesBeforeTheGameOrReleasedInsideTheAreaCountNothing()
    {
        Play();
        // A stroke before the player reaches the target counts nothing. So does a press, a release
        // while over the area, and an exit with the button held again.
        Do("stroke 300 200 500 400", "touch Player SlashTarget", "wait 0.02");
        GameObject area = Find("SlashArea");
        Input.mouseHeld = true;
        Engine.Mouse(area, "OnMouseDown");
        Engine.Frame();
        Input.mouseHeld = false;
        Engine.Mouse(area, "OnMouseOver");
        Engine.Frame();
        Input.mouseHeld = true;
        Engine.Mouse(area, "OnMouseExit");
        Assert.Equal(0, Get<SlashScript>("SlashArea").slashCounter);
    }

    [Fact]
    public void FifteenClicksOpenTheDoor()
    {
        Play();
        // Fourteen clicks leave the door shut. The fifteenth disables its collider and shows the
        // content.
        for(int i = 0; i < 14; i++)
            Do("click Door");
        Assert.False(Find("DoorContent").activeSelf);
        Do("click Door");
        Assert.False(Get<BoxCollider2D>("Door").enabled);
        Assert.True(Find("DoorContent").activeSelf);
    }

    [Fact]
    public void TheCameraFollowsThePlayerInsideTheRoom()
    {
        Play();
        Do("place Player 200 50");
        // Far outside the room the camera stops at (102.4, 12.9). Inside it, the camera sits
        // exactly on the player, always keeping z at -10.
        Assert.Equal(new Vector3(102.4f, 12.9f, -10), Camera.main.transform.position);
        Do("place Player 3 2");
        Assert.Equal(new Vector3(3, 2, -10), Camera.main.transform.position);
    }
}

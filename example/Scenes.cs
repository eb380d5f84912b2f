/*
 * Builds every scene in code when a scene is loaded by name. Start puts a lookup into
 * SceneManager.build and then loads the intro. Each builder makes named objects with Make, adds
 * components, and fills the scripts' private serialized fields by reflection through Set. A wrong
 * field name therefore fails only when that scene loads. The gameplay builder places the player,
 * floor, shelves, fallable objects, HUD, slash game, door and camera at fixed coordinates that the
 * tests check.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the part of Unity's scene files: builds each scene of the build in code and sets the
/// scripts' serialized fields as a scene file sets them. Sprites and clips are named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Credits, win and lose hold only a Back button. A scene name missing from this table makes
    /// builders[name] throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { Constants.SCENE_INTRO, IntroScene },
        { Constants.SCENE_MENU, MenuScene },
        { Constants.SCENE_SETTINGS, SettingsScene },
        { Constants.SCENE_CREDITS, () => BackButton() },
        { Constants.SCENE_GAMEPLAY, GameplayScene },
        { Constants.SCENE_WIN, () => BackButton() },
        { Constants.SCENE_LOSE, () => BackButton() }
    };

    /// <summary>
    /// Starts the game at the first scene of the build.
    /// </summary>
    public static void Start()
    {
        // build must be set before the first LoadScene, because loading runs it.
        SceneManager.build = name => builders[name]();
        SceneManager.LoadScene(Constants.SCENE_INTRO);
    }

    private static void IntroScene()
    {
        // The AudioManager object is made only here, so later scenes rely on this same object
        // being kept across loads.
        GameObject audio = Make("AudioManager");
        // Order matters: the first source plays effects and the second, at volume 0.5, plays
        // music. Show and the tests read them as index 0 and 1.
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSource>().volume = 0.5f;
        // Each name must match a field on AudioManager. Otherwise GetField returns null and
        // SetValue throws NullReferenceException.
        Set(audio.AddComponent<AudioManager>(), "scratchSound", new AudioClip("scratch"), "dashSound", new AudioClip("dash"),
            "crashSound", new AudioClip("crash"), "causeFallSound", new AudioClip("cause fall"),
            "menuMusic", new AudioClip("menu music"), "gameplayMusic", new AudioClip("gameplay music"));
        Set(Make("Intro").AddComponent<IntroManager>(), "localAudioManager", audio);
    }

    private static void MenuScene()
    {
        MenuButtons menu = Make("Menu").AddComponent<MenuButtons>();
        Make("Start").AddComponent<Button>().onClick.AddListener(menu.OnStartPressed);
        Make("Settings").AddComponent<Button>().onClick.AddListener(menu.OnSettingsPressed);
        Make("Credits").AddComponent<Button>().onClick.AddListener(menu.OnCreditsPressed);
        Make("ReplayIntro").AddComponent<Button>().onClick.AddListener(menu.OnReplayIntroPressed);
    }

    private static void SettingsScene()
    {
        BackButton();
        // Each slider is paired with a volume message name. The tests read the saved volume from
        // PlayerPrefs under that same name.
        foreach((string name, string message) in new[] { ("FxVolume", Constants.MESSAGE_CHANGE_FX_VOLUME), ("MusicVolume", Constants.MESSAGE_CHANGE_BGM_VOLUME) })
        {
            GameObject slider = Make(name);
            // The Slider is added first so it is already on the object when the script's Awake and
            // OnEnable are sent.
            slider.AddComponent<Slider>();
            Set(slider.AddComponent<VolumeSliderScript>(), "volumeMessage", message);
        }
    }

    private static void BackButton()
    {
        GameObject back = Make("Back");
        // No listener is added here, unlike the menu buttons. Clicking Back depends on
        // GoToSceneScript, and the tests show it returns to the menu.
        back.AddComponent<Button>();
        Set(back.AddComponent<GoToSceneScript>(), "sceneToLoad", Constants.SCENE_MENU);
    }

    private static void GameplayScene()
    {
        Sprite stand = new Sprite("stand");
        // The picture is on the child PlayerSprite. Turning the child flips the sprite without
        // turning the body, and the tests reach it through GetComponentInChildren.
        GameObject player = Make("Player", 0, 1, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        // The child starts with the same Sprite object that Controller2D receives as standSprite.
        Draw(Make("PlayerSprite", 0, 1, parent: player), stand);
        Set(player.AddComponent<Controller2D>(), "standSprite", stand, "sitSprite", new Sprite("sit"),
            "walk1Sprite", new Sprite("walk 1"), "walk2Sprite", new Sprite("walk 2"), "dashSprite", new Sprite("dash"),
            "jumpSprite", new Sprite("jump"), "lateralJumpSprite", new Sprite("lateral jump"));
        player.AddComponent<DashScript>();
        player.AddComponent<DownJumpScript>();
        Set(player.AddComponent<SlashGameBegin>(), "hangingSprite", new Sprite("hanging"));

        Make("Floor", 0, 0, "Floor").AddComponent<BoxCollider2D>();
        // Shelves start as triggers, so the player passes through them until play makes one solid.
        Make("Shelf1", 5, 3, "Shelf").AddComponent<BoxCollider2D>().isTrigger = true;
        Make("Shelf2", 12, 5, "Shelf").AddComponent<BoxCollider2D>().isTrigger = true;
        // Each object sits half a unit above a shelf: the vase at y 3.5 over Shelf1 at 3, and the
        // lamp and plate at 5.5 over Shelf2 at 5.
        foreach((string name, float x, float y) in new[] { ("Vase", 5f, 3.5f), ("Lamp", 12f, 5.5f), ("Plate", 13f, 5.5f) })
        {
            GameObject fallable = Make(name, x, y);
            fallable.AddComponent<SpriteRenderer>();
            fallable.AddComponent<BoxCollider2D>().isTrigger = true;
            // Sprite names are built from the object name, so the tests can check "Vase", "Vase
            // falling" and "Vase broken".
            Set(fallable.AddComponent<FallableObject>(), "defaultSprite", new Sprite(name), "fallingSprite", new Sprite(name + " falling"),
                "brokenSprite", new Sprite(name + " broken"));
        }

        GameObject hud = Make("HUD");
        Make("Score", parent: hud).AddComponent<Text>();
        Make("Time", parent: hud).AddComponent<Text>();
        Make("Hint", parent: hud).AddComponent<Text>().text = "Z: keys";
        Make("KeysPanel", parent: hud).AddComponent<Text>().text = "A/D walk, Space jump, S drop, Left Shift dash";
        hud.AddComponent<ScoreAndTimeManager>();

        GameObject target = Make("SlashTarget", 20, 4, "SlashTarget");
        Draw(target, new Sprite("curtain"));
        target.AddComponent<BoxCollider2D>();
        // Set returns the script, so the curtain script starts disabled. The slash area's renderer
        // and circle collider also start off.
        Set(target.AddComponent<SlashGameCurtains>(), "slashedSprite", new Sprite("slashed curtain")).enabled = false;
        GameObject area = Make("SlashArea", 20, 4, parent: target);
        Draw(area, new Sprite("slash area")).enabled = false;
        area.AddComponent<CircleCollider2D>().enabled = false;
        // The mark is a prefab: an asset that is copied into the scene, not part of it.
        GameObject mark = new GameObject("SlashMark");
        // The GameObject constructor registers every object in Engine.objects, so the mark is
        // removed at once. It stays only as the original that SlashScript copies, and each copy
        // appears as SlashMark(Clone).
        Engine.objects.Remove(mark);
        Draw(mark, new Sprite("slash mark"));
        Set(area.AddComponent<SlashScript>(), "slash", mark);

        GameObject door = Make("Door", 30, 1);
        Draw(door, new Sprite("door"));
        door.AddComponent<BoxCollider2D>();
        door.AddComponent<DoorScript>();
        Draw(Make("DoorContent", 30, 1, parent: door), new Sprite("treasure"));

        GameObject camera = Make("Camera", 0, 1, "MainCamera");
        // Make puts everything at z 0, so the camera's z of -10 is set afterwards. The follow test
        // expects it kept.
        camera.transform.position = new Vector3(0, 1, -10);
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<FollowCharacter>(), "character", player.transform);
    }

    private static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        // The position is set before parenting, so a child keeps exactly the x and y passed in.
        if(parent != null)
            made.transform.SetParent(parent.transform);
        return made;
    }

    private static SpriteRenderer Draw(GameObject g, Sprite sprite)
    {
        SpriteRenderer renderer = g.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    /// <summary>
    /// Sets a script's serialized fields, given as pairs of field name and value.
    /// </summary>
    private static T Set<T>(T script, params object[] fieldsAndValues)
    {
        // Values are read two at a time, so an odd count makes fieldsAndValues[i + 1] throw, and a
        // value of the wrong type makes SetValue throw. GetField looks on T, so a private field
        // declared in a base class is not found.
        for(int i = 0; i < fieldsAndValues.Length; i += 2)
            typeof(T).GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, fieldsAndValues[i + 1]);
        return script;
    }
}

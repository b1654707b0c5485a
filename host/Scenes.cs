// The host's scenes, built in code in place of Unity's scene files: each object is named after the
// field that points at it, and every serialized field that the scripts read is filled, private
// ones by reflection, as Unity's loader does. Art is a blank placeholder.
using System;
using System.Reflection;
using TextFx;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    /// <summary>
    /// One shared range, from -200 to 200, fills every force-range field of the level scripts
    /// below. Vector2 is a struct, so each field gets its own copy.
    /// </summary>
    private static readonly Vector2 forceRange = new Vector2(-200f, 200f);

    /// <summary>
    /// Registers a scene builder for each Level but None, then builds the main scene.
    /// </summary>
    public static void Start() {
        // Each Level name becomes a scene name, so loading "Sawmill" runs
        // BuildLevel(Level.Sawmill). None gets no scene.
        foreach (Level level in Enum.GetValues(typeof(Level))) {
            if (level != Level.None) {
                // The lambda captures this pass's level. A foreach variable is new on each pass,
                // so each registered builder keeps its own value rather than the last one.
                Engine.scenes[level.ToString()] = () => BuildLevel(level);
            }
        }
        // Main is registered after the levels and only then loaded, so every scene is in the table
        // before the first one is built.
        Engine.scenes["Main"] = BuildMain;
        Engine.LoadScene("Main");
    }

    private static void BuildMain() {
        GameObject app = Make("Main");
        app.AddComponent<NonDestroyable>();
        // The three controllers are components of the same Main object, and Set writes them into
        // Main's fields by name, private ones included.
        Set(app.AddComponent<Main>(),
            "googlePlayController", app.AddComponent<GooglePlayController>(),
            "googleSheetController", app.AddComponent<GoogleSheetController>(),
            "googleAnalytics", app.AddComponent<GoogleAnalyticsV3>());
        Make("levelManager").AddComponent<LevelManager>();

        GameObject ui = Make("gameUI");
        var gameUI = ui.AddComponent<GameUIController>();
        // Only scoreLabel starts active, showing 0. The four arrow labels and delayText start
        // hidden.
        gameUI.scoreLabel = Label<TextFxUGUI>("scoreLabel", ui.transform, "0");
        gameUI.leftArrow = Label<TextFxUGUI>("leftArrow", ui.transform, "LEFT", false);
        gameUI.rightArrow = Label<TextFxUGUI>("rightArrow", ui.transform, "RIGHT", false);
        gameUI.upArrow = Label<TextFxUGUI>("upArrow", ui.transform, "UP", false);
        gameUI.downArrow = Label<TextFxUGUI>("downArrow", ui.transform, "DOWN", false);
        gameUI.delayText = Label<TextFxUGUI>("delayText", ui.transform, "", false);
        gameUI.scoreUpSound = Sound("scoreUpSound", ui.transform);
        // The tutorial label is a plain Text, not a TextFxUGUI, and starts hidden. Its Animator
        // and TutorialController share its object.
        Text tutorial = Label<Text>("tutorialController", ui.transform, "Repeat the arrows with the arrow keys or swipes", false);
        tutorial.gameObject.AddComponent<Animator>();
        gameUI.tutorialController = tutorial.gameObject.AddComponent<TutorialController>();

        GameObject menu = Make("mainBtnConroller", ui.transform);
        // Each menu button gets a child "Text" label, so the host prints it as, for example,
        // "playBtn/Text: Play". The location selector is made under gameUI, not under the menu,
        // even though the menu holds the reference.
        gameUI.mainBtnConroller = Set(menu.AddComponent<MainBtnController>(),
            "gameUI", gameUI,
            "playBtn", ButtonWithText("playBtn", menu.transform, "Play"),
            "achievementsBtn", ButtonWithText("achievementsBtn", menu.transform, "Achievements"),
            "rateBtn", ButtonWithText("rateBtn", menu.transform, "Rate"),
            "tutorialBtn", ButtonWithText("tutorialBtn", menu.transform, "Tutorial"),
            "leaderboardBtn", ButtonWithText("leaderboardBtn", menu.transform, "Leaderboard"),
            "locationBtn", ButtonWithText("locationBtn", menu.transform, "Location"),
            "locationSelector", LocationSelector(ui.transform),
            "buttonSound", Sound("buttonSound", menu.transform));

        // The three windows are prefabs: inactive roots that print nothing until
        // ViewDelegate.GetWindow instantiates one and AddSubview parents and activates the copy.
        Set(Make("viewDelegate").AddComponent<ViewDelegate>(),
            "alertWindow", WindowPrefab<AlertWindow>("alertWindow", "titleLabel", "descriptionLabel", "closeBtn"),
            "confirmWindow", WindowPrefab<ConfirmWindow>("confirmWindow", "titleLabel", "descriptionLabel", "cancelBtn", "confirmBtn"),
            "scoreWindow", WindowPrefab<ScoreWindow>("scoreWindow", "scoreLabel", "playBtn", "homeBtn"));
        Make("swipeRecognizer").AddComponent<SwipeRecognizer>();

        GameObject sound = Make("soundBtn");
        sound.AddComponent<Button>();
        var icon = Make("icon", sound.transform).AddComponent<Image>();
        var on = new Sprite { name = "onState" };
        // The icon and the onState field hold the same Sprite, so the icon starts in the on state
        // and the host prints "soundBtn/icon: onState".
        icon.sprite = on;
        Set(sound.AddComponent<SoundBtn>(), "icon", icon, "onState", on, "offState", new Sprite { name = "offState" });

        GameObject camera = Make("mainCamera");
        // Camera.main looks the camera up by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // A targetWidth of 720 equals the stub's Screen.width.
        Set(camera.AddComponent<CameraScaler>(), "targetWidth", 720);
        GameObject trail = Make("trail");
        trail.AddComponent<TrailRenderer>();
        trail.AddComponent<TrailHandler>();
        Make("gameController").AddComponent<GameController>().gameUI = gameUI;
    }

    /// <summary>
    /// The location selector: a scroll view whose grid holds a button for each Level but None.
    /// </summary>
    private static RectTransform LocationSelector(Transform parent) {
        // The casts of selector.transform to RectTransform below rely on RectTransform being among
        // the component types given here.
        GameObject selector = Make("locationSelector", parent, false, typeof(RectTransform));
        selector.AddComponent<ScrollRect>();
        ((RectTransform)selector.transform).sizeDelta = new Vector2(720f, 400f);
        // The grid is active itself, but its parent starts inactive, so it is not
        // activeInHierarchy. Host.Swipe therefore does not find its HorizontalGridSnap until the
        // selector is shown.
        GameObject grid = Make("grid", selector.transform, true, typeof(RectTransform));
        // Cells are 200 by 200, with 20 between columns and none between rows.
        Set(grid.AddComponent<GridLayoutGroup>(), "cellSize", new Vector2(200f, 200f), "spacing", new Vector2(20f, 0f));
        grid.AddComponent<HorizontalGridSnap>();
        // The array is indexed by (int)level, so entry 0 belongs to None and is never read.
        // Construction costs 0, Sawmill 3, Autodump 5, Backstreet 8, Gym 10 and Lake 12. A Level
        // added without an entry here throws IndexOutOfRangeException.
        int[] costs = { 0, 0, 3, 5, 8, 10, 12 };
        foreach (Level level in Enum.GetValues(typeof(Level))) {
            if (level != Level.None) {
                // Each location object is named after its Level, so "click Sawmill" in the host
                // finds its button while the selector is open.
                GameObject location = Make(level.ToString(), grid.transform);
                var loader = Set(location.AddComponent<LevelLoader>(),
                    "level", level,
                    "pointsToUnlock", costs[(int)level],
                    "unlockText", Label<Text>("unlockText", location.transform, ""));
                location.AddComponent<Button>().onClick.AddListener(loader.LoadLevel);
            }
        }
        return (RectTransform)selector.transform;
    }

    /// <summary>
    /// An inactive window prefab with an Animator; each named field gets a label, or a button
    /// with a child "Text" when its name ends in "Btn".
    /// </summary>
    private static T WindowPrefab<T>(string name, params string[] fields) where T : UIView {
        // The prefab has no parent and is inactive, so it stays out of the shown hierarchy; only
        // its instantiated copies appear.
        GameObject window = Make(name, null, false);
        // animator may be declared on a base class of T; Set climbs the base types until it finds
        // it.
        T view = Set(window.AddComponent<T>(), "animator", window.AddComponent<Animator>());
        foreach (string field in fields) {
            // For example, "closeBtn" gives a button whose child Text reads "close", and
            // "titleLabel" gives an empty Text. The cast to object gives both branches of the
            // conditional one type.
            Set(view, field, field.EndsWith("Btn") ? (object)ButtonWithText(field, window.transform, field.Replace("Btn", "")) : Label<Text>(field, window.transform, ""));
        }
        return view;
    }

    private static void BuildLevel(Level level) {
        // Every level scene has this tagged object, which holds the level's own script.
        GameObject behaviour = Make("levelBehaviour");
        behaviour.tag = "levelBehaviour";
        Transform t = behaviour.transform;
        // disableRootSprite is false only on the Sawmill, whose SawmillTrigger is given the
        // player's renderer and slice parts.
        Slice player = Player(level != Level.Sawmill);
        switch (level) {
        case Level.Construction:
            GameObject arsenal = Make("arsenal");
            // The arsenal is kinematic and has a plain box collider. In the host, "contact arsenal
            // ground" sends the arsenal's scripts OnTriggerEnter2D and OnCollisionEnter2D about
            // the ground.
            arsenal.tag = "arsenal";
            arsenal.AddComponent<Rigidbody2D>().isKinematic = true;
            arsenal.AddComponent<BoxCollider2D>();
            GameObject ground = Make("ground");
            ground.tag = "ground";
            ground.AddComponent<BoxCollider2D>();
            var construction = Set(behaviour.AddComponent<Construction>(),
                "arsenal", arsenal,
                "playerCrushSound", Sound("playerCrushSound", t),
                "plankFallSound", Sound("plankFallSound", t),
                "plankCollideWithGround", Sound("plankCollideWithGround", t));
            Set(arsenal.AddComponent<ColliderTrigger>(),
                "levelBehaviour", construction,
                "FxArray", new[] { Make("fx", t, false), Make("fx", t, false) },
                "slice", player,
                "xForceRange", forceRange, "yForceRange", forceRange, "xAForceRange", forceRange, "yAForceRange", forceRange);
            break;
        case Level.Sawmill:
            var sawmill = Set(behaviour.AddComponent<Sawmill>(),
                "playerRigidbody", player.GetComponent<Rigidbody2D>(),
                "roll", Make("roll", t).AddComponent<Animator>(),
                "forceArea", Make("forceArea", t, false),
                "rollSound", Sound("rollSound", t),
                "crusherSound", Sound("crusherSound", t));
            GameObject trigger = Make("sawmillTrigger");
            trigger.AddComponent<BoxCollider2D>().isTrigger = true;
            GameObject forcePoint = Make("forcePoint");
            forcePoint.transform.position = new Vector3(3f, 0f, 0f);
            Set(trigger.AddComponent<SawmillTrigger>(),
                "levelBehaviour", sawmill,
                "playerRenderer", player.GetComponent<SpriteRenderer>(),
                "playerSliceParts", player.rootParts.gameObject,
                "playerCollider", player.GetComponent<BoxCollider2D>(),
                "forcePoint", forcePoint.transform,
                "sawAnimator", Make("sawAnimator", t).AddComponent<Animator>(),
                "sliceComponent", player,
                "xForceRange", forceRange);
            break;
        case Level.Autodump:
            GameObject car = Make("car");
            GameObject destination = Make("carDestination");
            // The car starts at the origin, and its destination is 20 units to the right.
            destination.transform.position = new Vector3(20f, 0f, 0f);
            // The chain is a second, separate active Slice at the root, beside the player's.
            Set(behaviour.AddComponent<Autodump>(),
                "car", car,
                "carDestination", destination.transform,
                "carAnimator", car.AddComponent<Animator>(),
                "playerSliceComponent", player,
                "sChainSliceComponent", Sliced("chain", null, true),
                "carIdleSound", Sound("carIdleSound", t),
                "carSpinSound", Sound("carSpinSound", t),
                "chainBreakSound", Sound("chainBreakSound", t),
                "xForceRange", forceRange, "yForceRange", forceRange);
            break;
        case Level.Backstreet:
            // The playerHead Slice is an active child of the player, unlike the chain or the Gym
            // head, which are roots.
            Set(behaviour.AddComponent<Backstreet>(),
                "bandit", Make("bandit").AddComponent<Animator>(),
                "player", player.GetComponent<Animator>(),
                "playerHeadSliceComponent", Sliced("playerHead", player.transform, true),
                "pistilShootSound", Sound("pistilShootSound", t),
                "xForceRange", forceRange, "yForceRange", forceRange);
            break;
        case Level.Gym:
            // The barbell starts inactive and carries the tag "arsenal", as the Construction
            // arsenal does.
            GameObject barbell = Make("barbell", null, false);
            barbell.tag = "arsenal";
            barbell.AddComponent<Rigidbody2D>().isKinematic = true;
            barbell.AddComponent<BoxCollider2D>();
            // The Gym's head is a separate inactive root Slice with a trigger circle collider, and
            // playerBody also starts inactive.
            Slice head = Sliced("head", null, false);
            head.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            var gym = Set(behaviour.AddComponent<Gym>(),
                "playerAnimator", player.GetComponent<Animator>(),
                "playerBody", Make("playerBody", null, false),
                "barbell", barbell,
                "headSliceComponent", head,
                "workoutSound", Sound("workoutSound", t),
                "playerCrushSound", Sound("playerCrushSound", t),
                "xForceRange", forceRange, "yForceRange", forceRange);
            // HeadTrigger is added after Set because it needs the Gym script made just above.
            head.gameObject.AddComponent<HeadTrigger>().levelBehaviour = gym;
            break;
        default:
            // Lake is the only Level left here, since Start never registers None. Its script gets
            // no fields.
            behaviour.AddComponent<Lake>();
            break;
        }
    }

    /// <summary>
    /// The player: a sliced sprite with a body, a collider and an Animator.
    /// </summary>
    private static Slice Player(bool disableRootSprite) {
        Slice player = Sliced("player", null, true);
        // Every level's player has the tag "player", a kinematic body, a box collider and an
        // Animator, whichever of these the level's script reads.
        player.tag = "player";
        player.disableRootSprite = disableRootSprite;
        player.gameObject.AddComponent<PlayerController>();
        player.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        player.gameObject.AddComponent<BoxCollider2D>();
        player.gameObject.AddComponent<Animator>();
        return player;
    }

    /// <summary>
    /// A Slice over a blank opaque 60 x 60 pixel sprite, cut 3 x 3 under its child "rootParts".
    /// </summary>
    private static Slice Sliced(string name, Transform parent, bool active) {
        GameObject go = Make(name, parent, active);
        var texture = new Texture2D(60, 60);
        var pixels = new Color[60 * 60];
        // Texture2D's stub constructor leaves every pixel at the default Color, all zero and so
        // transparent. This loop makes all 3600 pixels opaque white.
        for (int i = 0; i < pixels.Length; i++) {
            pixels[i] = new Color(1f, 1f, 1f, 1f);
        }
        texture.SetPixels(pixels);
        texture.Apply();
        // The sprite covers the whole texture with a centred pivot. At the stub's 100 pixels per
        // unit, its bounds are 0.6 by 0.6.
        go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, 60f, 60f), new Vector2(0.5f, 0.5f));
        Slice slice = go.AddComponent<Slice>();
        slice.pass = 3;
        slice.enableKinematicAfter = 1f;
        // rootParts is an active child; the Sawmill passes its GameObject to SawmillTrigger.
        slice.rootParts = Make("rootParts", go.transform).transform;
        return slice;
    }

    private static GameObject Make(string name, Transform parent = null, bool active = true, params Type[] components) {
        // The component types go to the GameObject constructor. The parent is set before
        // SetActive, and objects are active roots unless told otherwise.
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// T is any Text, so the same helper makes both plain labels and TextFxUGUI labels.
    /// </summary>
    private static T Label<T>(string name, Transform parent, string text, bool active = true) where T : Text {
        T label = Make(name, parent, active).AddComponent<T>();
        label.text = text;
        return label;
    }

    private static Button ButtonWithText(string name, Transform parent, string text) {
        GameObject button = Make(name, parent);
        Label<Text>("Text", button.transform, text);
        return button.AddComponent<Button>();
    }

    private static AudioSource Sound(string name, Transform parent) {
        return Make(name, parent).AddComponent<AudioSource>();
    }

    /// <summary>
    /// Sets the named fields, private ones and those of base classes included.
    /// </summary>
    private static T Set<T>(T target, params object[] fieldsAndValues) {
        // fieldsAndValues alternates a field name and its value. An odd count throws
        // IndexOutOfRangeException at the last name, after the earlier pairs have been set.
        for (int i = 0; i < fieldsAndValues.Length; i += 2) {
            Type type = target.GetType();
            FieldInfo field;
            // GetField on a type does not return private fields declared on its base classes, so
            // the loop climbs BaseType until it finds the name. A name found nowhere leaves type
            // null and ends in a NullReferenceException.
            while ((field = type.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null) {
                type = type.BaseType;
            }
            // The value must be assignable to the field's type, or SetValue throws
            // ArgumentException. For a struct field, the boxed value is copied in.
            field.SetValue(target, fieldsAndValues[i + 1]);
        }
        return target;
    }
}

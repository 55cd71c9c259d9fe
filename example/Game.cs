// The engine host's part for the game: makes the assets and prefabs once, builds scene 0 ("Game") in
// code, runs typed lines as frames, clicks, slides and hovers, and prints what the screen would show.
// Sprites and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>What the pointer entering and leaving a UI element calls, as an event trigger holds it.</summary>
public class PointerEvents : MonoBehaviour
{
    /// <summary>
    /// Run's "hover" and "leave" lines invoke these two events. Each skill-tree node built in
    /// Player gets persistent listeners on them that show and hide its tooltip.
    /// </summary>
    public UnityEvent onEnter = new UnityEvent(), onExit = new UnityEvent();
}

/// <summary>
/// The constructor builds every asset and prefab once and keeps the ability assets and the room
/// prefab in fields. Start then rebuilds scene 0 through BuildScene, and Run, Status and Map read
/// the live scene by name, tag and child order.
/// </summary>
public class Game
{
    /// <summary>
    /// These are the level's size in rooms. They also place and size the kill zone: with 4 and 4 it
    /// sits at y = -4*5-5 = -25 and is 4*10+40 = 80 wide.
    /// </summary>
    const int Rows = 4, Cols = 4;

    /// <summary>The block prefabs in the order the room JSON indexes them, and their map characters.</summary>
    public static readonly string[] BlockNames = { "Empty", "Ground", "Platform", "Rope", "Thorns", "PotionSpawner", "HealthPotion",
        "EnemySpawner", "EnemyMeleeSpawner", "EnemyRangeSpawner", "PatrolLimit", "PlayerSpawner", "Exit" };
    /// <summary>
    /// There is one character per BlockNames entry, at the same index. Map finds a tile's index in
    /// BlockNames and prints the character at that index, so both arrays must be edited together.
    /// </summary>
    const string BlockChars = ".#=|^p+smr:SX";

    /// <summary>The skill-tree nodes: name, the UI_SkillTooltips tooltip it shows, the skills after it.</summary>
    static readonly string[] Nodes =
    {
        "MoonsBlessing Origin ForcefulJump MoonDash", "B_1 B_1", "MoonDash MC_1 FullControl CelestialWhip",
        "ForcefulJump WW_1 SharpenedClaws FullControl", "SharpenedClaws WW_2 MoonburstDash",
        "FullControl B_2 MoonburstDash OmniscientRay Decoy", "CelestialWhip MC_2 Decoy",
        "OmniscientRay B_MAJOR_1 WWFlowState MCFlowState", "Decoy MC_MAJOR_1 MCFlowState", "MoonburstDash WW_MAJOR_1 WWFlowState",
        "B_3 B_3", "MCFlowState MC_L_3 DeepBreath Enlighten", "MC_R_4 MC_R_4", "WWFlowState WW_R_4 ExplosiveImpact DeepBreath",
        "WW_L_3 WW_L_3", "DeepBreath B_MAJOR_2", "ExplosiveImpact WW_MAJOR_2", "Enlighten MC_MAJOR_2",
    };

    /// <summary>
    /// Holds one asset per AbilityType. The assets are made once and handed again to the Abilities
    /// object of every scene that BuildScene builds.
    /// </summary>
    readonly Dictionary<Ability.AbilityType, Ability> _abilities = new Dictionary<Ability.AbilityType, Ability>();
    /// <summary>
    /// The room prefab is made once in the constructor. Every scene's LevelGenerator receives this
    /// same prefab.
    /// </summary>
    readonly GameObject _room;

    /// <summary>
    /// The order matters because later prefabs take earlier ones as fields. The enemies come before
    /// the spawners that hold them, the arrow before the ranged enemy, the potion before its
    /// spawner, the player before PlayerSpawner, and the blocks before the room. A missing room
    /// JSON file makes File.ReadAllText throw out of the constructor.
    /// </summary>
    public Game()
    {
        foreach (Ability.AbilityType type in Enum.GetValues(typeof(Ability.AbilityType)))
        {
            var ability = ScriptableObject.CreateInstance<Ability>();
            ability.name = type.ToString();
            ability.type = type;
            // Any type not listed gets 15. Enlighten is one such type here.
            ability.Cooldown = type switch { Ability.AbilityType.MoonDash => 2, Ability.AbilityType.CelestialWhip => 1, Ability.AbilityType.Decoy => 5, Ability.AbilityType.OmniscientRay => 3, _ => 15 };
            // Each sprite is named after its type and phase, so text that prints a sprite's name
            // can tell which ability it is and whether it is ready.
            ability.SpriteReady = new Sprite { name = type + " ready" };
            ability.SpriteCooldown = new Sprite { name = type + " cooldown" };
            _abilities[type] = ability;
        }

        // Both enemy kinds share this controller. PlayerSpotted true moves from Patrol to
        // ChasePlayer and false moves back. PlayerAtRange true moves from ChasePlayer to
        // AttackPlayer and false moves back. AnimatorStateMachineUtil hashes these same full paths
        // to pick the methods it calls each frame, so a renamed state needs its attribute strings
        // renamed too.
        var fsm = new RuntimeAnimatorController { name = "EnemyFSM", defaultState = "Base.Patrol" }
            .AddTransition("Base.Patrol", "Base.AttackSubMachine.ChasePlayer", "PlayerSpotted", true)
            .AddTransition("Base.AttackSubMachine.ChasePlayer", "Base.Patrol", "PlayerSpotted", false)
            .AddTransition("Base.AttackSubMachine.ChasePlayer", "Base.AttackSubMachine.AttackPlayer", "PlayerAtRange", true)
            .AddTransition("Base.AttackSubMachine.AttackPlayer", "Base.AttackSubMachine.ChasePlayer", "PlayerAtRange", false);

        var melee = Enemy("EnemyMelee", fsm);
        // It reaches out on both sides above the player's feet, on the Ignore Raycast layer, so that the enemy's own sight passes it.
        var attack = Make("AttackTrigger", melee.transform, tag: "Damage", layer: 2);
        // Relative to the enemy's centre, the trigger spans x from -1 to 1 and y from 0.35-0.45 =
        // -0.1 to 0.8.
        Box(attack, 2, 0.9f, true).offset = new Vector2(0, 0.35f);
        melee.AddComponent<EnemyMeleeBehaviour>().Set("movementSpeed", 2).Set("chaseSpeed", 3).Set("health", 1).Set("attackRange", 1.2f)
            .Set("attackSpeed", 1).Set("visionLength", 6).Set("stoppingFactor", 0).Set("attackingTrigger", attack);

        // With gravity at 0 the arrow keeps a straight path. Its Tip child is the Damage trigger,
        // and at 0.4 by 0.3 it is larger than the arrow's own 0.3 by 0.1 solid box.
        var arrow = Host.Prefab(Make("Arrow", tag: "EnemyProjectile", layer: 2));
        arrow.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(arrow, 0.3f, 0.1f);
        arrow.AddComponent<Arrow>().Set("speed", 500);
        Box(Make("Tip", arrow.transform, tag: "Damage", layer: 2), 0.4f, 0.3f, true);

        var range = Enemy("EnemyRange", fsm);
        var spawner = Make("ArrowSpawner", range.transform);
        // The spawner sits 0.8 to the left of the enemy's centre and 0.2 above it.
        spawner.transform.localPosition = new Vector3(-0.8f, 0.2f);
        range.AddComponent<EnemyRangeBehaviour>().Set("movementSpeed", 2).Set("chaseSpeed", 100).Set("health", 1).Set("attackRange", 5)
            .Set("fireRate", 1.5f).Set("visionLength", 8).Set("arrow", arrow).Set("spawner", spawner).Set("stoppingFactor", 0);

        // Pickups float above the player's feet, so that only its body takes them.
        var potion = Host.Prefab(Make("Potion", tag: "Potion"));
        // This is the same shape as the HealthPotion block: 0.325±0.175 spans y from 0.15 to 0.5
        // in its tile.
        Box(potion, 0.5f, 0.35f, true).offset = new Vector2(0, 0.325f);

        // The index into blocks equals the index into BlockNames, and the room JSON uses that same
        // index. Layers 10 for ground and 9 for platforms are the layers whose bits the player
        // controller's masks select.
        var blocks = BlockNames.Select(name => Host.Prefab(Make(name))).ToArray();
        blocks[1].layer = 10;
        Box(blocks[1], 1, 1);
        blocks[2].layer = 9;
        // An offset of 0.4 plus half of the 0.2 height puts the platform's top at 0.5, the tile's
        // upper edge.
        Box(blocks[2], 1, 0.2f).offset = new Vector2(0, 0.4f);
        blocks[3].tag = "Climbable";
        Box(blocks[3], 0.4f, 1, true);
        // The offset of -0.25 with a height of 0.5 covers the lower half of the tile, from y -0.5
        // to 0.
        Box(blocks[4], 1, 0.5f, true).offset = new Vector2(0, -0.25f);
        blocks[4].AddComponent<ThornInterface>();
        blocks[5].AddComponent<PotionSpawner>().Set("potion", potion).Set("spawnRatio", 1);
        Box(blocks[6], 0.5f, 0.35f, true).offset = new Vector2(0, 0.325f);
        blocks[6].AddComponent<HealthPotion>();
        // The general spawner holds both enemy prefabs, while the two spawners after it each hold
        // one kind.
        blocks[7].AddComponent<EnemySpawner>().Set("enemies", new[] { melee, range });
        blocks[8].AddComponent<EnemyMeleeSpawner>().Set("enemyMelee", melee);
        blocks[9].AddComponent<EnemyRangeSpawner>().Set("enemyRange", range);
        blocks[10].tag = "PatrolLimit";
        Box(blocks[10], 0.2f, 1, true);
        // Player() runs here, so the player prefab is built exactly once and this spawner holds
        // it.
        blocks[11].AddComponent<PlayerSpawner>().Set("player", Player());
        blocks[12].tag = "Exit";
        Box(blocks[12], 1, 1, true);
        blocks[12].AddComponent<NextLevel>();

        _room = Host.Prefab(Make("Room"));
        _room.AddComponent<RoomGenerator>().Set("rows", 10).Set("cols", 10).Set("tileSize", 1).Set("blocks", blocks);
        var reader = _room.AddComponent<JSONReader>();
        foreach (string type in Enum.GetNames(typeof(RoomTypes.RoomType)))
        {
            // Each RoomType name N is read from Rooms/N.json under the app's base directory into
            // the reader field JSONRoomsN.
            reader.Set("JSONRooms" + type, new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Rooms", type + ".json"))));
        }
    }

    /// <summary>
    /// The child order is fixed: Sprite is child 0 and Canvas is child 1, and Status reads both by
    /// index. New children must therefore go after them, as the whip and ray colliders do.
    /// </summary>
    GameObject Player()
    {
        var player = Host.Prefab(Make("Player", tag: "Player", layer: 8));
        player.AddComponent<Rigidbody2D>().gravityScale = 4;
        Body(player);
        player.AddComponent<AudioSource>();
        var controller = player.AddComponent<CharacterController2D>();
        var stats = player.AddComponent<PlayerStats>();
        player.AddComponent<AbilityInterface>();
        var playerScript = player.AddComponent<Player>();
        player.AddComponent<LevelSystemTest>();
        var skillTreeTest = player.AddComponent<SkillTreeTest>();

        var sprite = Make("Sprite", player.transform);
        sprite.AddComponent<Animator>();
        var stateHandler = sprite.AddComponent<PlayerTransformationStateHandler>();

        var canvas = Make("Canvas", player.transform);
        var levelWindow = Make("LevelWindow", canvas.transform).AddComponent<LevelWindow>();
        levelWindow.Set("_levelText", Make("LevelText", levelWindow.transform).AddComponent<Text>())
            .Set("_experienceBar", Slider("ExperienceBar", levelWindow.transform, 1, 0));
        // This makes buttons Add5, Add50 and Add500, wired to Add5Experience, Add50Experience and
        // Add500Experience on the level window.
        foreach (int amount in new[] { 5, 50, 500 }) Button("Add" + amount, levelWindow.transform, levelWindow, "Add" + amount + "Experience");
        var health = Slider("HealthBar", canvas.transform, 100, 100);
        var enlightened = Slider("EnlightenedBar", canvas.transform, 10, 10);
        // The bar starts inactive. GameObject.Find skips inactive objects, so Status prints
        // enlightened= only once something turns the bar on.
        enlightened.gameObject.SetActive(false);
        var skillBar = Make("SkillBar", canvas.transform);
        skillBar.AddComponent<UI_SkillBar>();
        // The template is inactive. Status skips the child named SkillTemplate and reads the
        // SkillKeybind and SkillImage children of every other slot, so slots built from it must
        // keep those child names.
        var template = new GameObject("SkillTemplate", typeof(RectTransform));
        template.transform.SetParent(skillBar.transform, false);
        template.SetActive(false);
        Make("SkillImage", template.transform).AddComponent<Image>();
        Make("SkillKeybind", template.transform).AddComponent<TextMeshProUGUI>();
        Slider("CooldownSlider", template.transform, 1, 1);

        var tree = Make("SkillTree", canvas.transform).AddComponent<UI_SkillTree>();
        var tooltips = Make("Tooltips", canvas.transform).AddComponent<UI_SkillTooltips>();
        // The three looks are shared by every node.
        var looks = new[] { "unlearnable", "learnable", "learned" }.Select(look => new Sprite { name = look }).ToArray();
        // Each entry gives the node name, the tooltip suffix, then the skills that follow it. For
        // "MoonDash MC_1 FullControl CelestialWhip", the node MoonDash shows ShowMC_1Tooltip on
        // hover and gets children ToFullControl and ToCelestialWhip. UI_SkillTree finds nodes by
        // SkillType name, so node names must match those names exactly.
        foreach (string[] parts in Nodes.Select(n => n.Split(' ')))
        {
            var node = Make(parts[0], tree.transform);
            node.AddComponent<Image>();
            // A node whose name does not parse as a SkillType gets a button that is not
            // interactable, and Run's click skips non-interactable buttons.
            node.AddComponent<Button>().interactable = Enum.TryParse(parts[0], out PlayerSkills.SkillType _);
            Make("Text", node.transform).AddComponent<Text>().text = parts[0];
            var connections = parts.Skip(2).Select(next =>
            {
                var connection = Make("To" + next, node.transform);
                connection.SetActive(false);
                connection.AddComponent<Image>();
                // A following name that is not a SkillType makes Enum.Parse throw
                // ArgumentException, which stops the constructor.
                connection.AddComponent<UI_SkillTree_LearnableSkillIndicators>().Type = Enum.Parse<PlayerSkills.SkillType>(next);
                return connection;
            }).ToList();
            node.AddComponent<UI_Skill>().Set("_connections", connections).Set("_unlearnable", looks[0]).Set("_learnable", looks[1]).Set("_learned", looks[2]);
            var pointer = node.AddComponent<PointerEvents>();
            // The tooltip method is bound by name, for example "ShowB_1Tooltip" for an entry "B_1
            // B_1".
            pointer.onEnter.AddPersistentListener(tooltips, "Show" + parts[1] + "Tooltip");
            pointer.onExit.AddPersistentListener(tooltips, "HideTooltip");
        }
        var tooltip = Make("Tooltip", canvas.transform);
        // UI_Tooltip's Awake records this object as its single static instance and hides it, so
        // Status reports a tooltip only while one is shown.
        tooltip.AddComponent<UI_Tooltip>().Set("_tooltipText", tooltip.AddComponent<Text>());

        var whip = Make("WhipCollider", player.transform);
        whip.transform.localPosition = new Vector3(1, 0);
        // At local x = 1 with a width of 2, the whip trigger spans x from 0 to 2 from the player's
        // centre. The ray below spans 3±5, that is from -2 to 8.
        Box(whip, 2, 1, true);
        whip.AddComponent<Skill_CelestialWhip>();
        whip.SetActive(false);
        var ray = Make("OmniscientRayCollider", player.transform);
        ray.transform.localPosition = new Vector3(3, 0);
        Box(ray, 10, 0.5f, true);
        ray.AddComponent<SKILL_OmniscientRay>();
        ray.SetActive(false);

        // The bits 1<<9 and 1<<10 pick out the platform and ground layers given to blocks 2 and 1
        // in the constructor.
        controller.Set("_PlatformsLayerMask", (LayerMask)(1 << 9)).Set("_GroundLayerMask", (LayerMask)(1 << 10))
            .Set("_moonchildDecoyPrefab", Decoy("MoonChildDecoy")).Set("_hybridDecoyPrefab", Decoy("HybridDecoy"))
            .Set("_whipCollider", whip).Set("_omniscientrayCollider", ray).Set("_enlightenedSlider", enlightened);
        // Each clip is named after the controller field it fills.
        foreach (string sound in new[] { "whipSound", "dashSound", "decoySound", "enlightenSound" }) controller.Set(sound, new AudioClip { name = sound });
        stats.Set("_healthSlider", health.gameObject);
        playerScript.Set("_levelWindow", levelWindow);
        // SkillTreeTest and the state handler get the same UI_SkillTree, so a skill unlocked
        // through the tree reaches both.
        skillTreeTest.Set("_player", playerScript).Set("_uiSkillTree", tree);
        stateHandler.Set("_skillTree", tree);
        return player;
    }

    static GameObject Enemy(string name, RuntimeAnimatorController fsm)
    {
        // Layer 12 and the Enemy tag are shared by both kinds. Status and Map find and count
        // enemies by this tag.
        var enemy = Host.Prefab(Make(name, tag: "Enemy", layer: 12));
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy, 0.8f, 1.6f);
        enemy.AddComponent<Animator>().runtimeAnimatorController = fsm;
        enemy.AddComponent<AnimatorStateMachineUtil>();
        return enemy;
    }

    static GameObject Decoy(string name)
    {
        // The Decoy tag is what Map draws as D. The body has the player's shape through Body.
        var decoy = Host.Prefab(Make(name, tag: "Decoy"));
        decoy.AddComponent<Rigidbody2D>();
        Body(decoy);
        Make("Sprite", decoy.transform).AddComponent<Animator>();
        // A decoy moves along +x and has a lifetime of 3.
        decoy.AddComponent<DecoyController2D>().Set("_moveDir", new Vector3(1, 0, 0)).Set("_lifeTime", 3);
        return decoy;
    }

    /// <summary>Scene 0: the game manager with its menus, the die menu, the abilities, the level and the kill zone under it.</summary>
    void BuildScene()
    {
        var manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        var gameManager = manager.AddComponent<GameManager>();
        // Pause and Resume both call PauseMenu on the manager.
        Button("Pause", manager.transform, gameManager, "PauseMenu");
        var pauseMenu = Make("PauseMenu", manager.transform);
        pauseMenu.SetActive(false);
        Button("Resume", pauseMenu.transform, gameManager, "PauseMenu");
        Button("Sound", pauseMenu.transform, gameManager, "SoundMenu");
        Button("Restart", pauseMenu.transform, gameManager, "RestartGame");
        var soundMenu = Make("SoundMenu", manager.transform);
        soundMenu.SetActive(false);
        gameManager.Set("pauseMenu", pauseMenu).Set("soundMenu", soundMenu)
            .Set("backgroundVolumeSlider", Slider("BackgroundVolume", soundMenu.transform, 1, 1, gameManager, "ChangeBackgroundVolume"))
            .Set("playerVolumeSlider", Slider("PlayerVolume", soundMenu.transform, 1, 1, gameManager, "ChangePlayerVolume"))
            .Set("audioButtons", Make("ButtonAudio", manager.transform).AddComponent<AudioSource>()).Set("buttonSound", new AudioClip { name = "Click" });
        // Back is added after the two volume sliders, so it is the sound menu's last child.
        Button("Back", soundMenu.transform, gameManager, "BackSoundMenu");

        var settings = Make("Settings", manager.transform).AddComponent<SettingsMenu>();
        Button("OpenSettings", settings.transform, settings, "OpenSettingsMenu");
        var panel = Make("SettingsPanel", settings.transform);
        panel.SetActive(false);
        Button("CloseSettings", panel.transform, settings, "CloseSettingsMenu");
        var soundSprite = new Sprite { name = "Sound" };
        settings.Set("settingsMenu", panel).Set("volumeSlider", Slider("Volume", panel.transform, 1, 1, settings, "OnChangeVolume"))
            .Set("volumeText", Make("VolumeText", panel.transform).AddComponent<Text>()).Set("soundSprite", soundSprite).Set("mutedSprite", new Sprite { name = "Muted" })
            .Set("speakerImage", Make("Speaker", panel.transform).AddComponent<Image>());

        var dieMenu = Make("DieMenu", tag: "DieMenu");
        // A null target gives this button no listener, so clicking it only runs a frame.
        Button("TryAgain", dieMenu.transform, null, null);
        // Status reads the die menu's child 1 as this text, so it must stay the second child after
        // TryAgain.
        Make("LevelsCompleted", dieMenu.transform).AddComponent<Text>();

        var abilities = Make("Abilities").AddComponent<Abilities>();
        // Only these five assets are placed in the scene; Abilities has a field for each.
        abilities.MoonDash = _abilities[Ability.AbilityType.MoonDash];
        abilities.CelestialWhip = _abilities[Ability.AbilityType.CelestialWhip];
        abilities.Decoy = _abilities[Ability.AbilityType.Decoy];
        abilities.OmniscientRay = _abilities[Ability.AbilityType.OmniscientRay];
        abilities.Enlighten = _abilities[Ability.AbilityType.Enlighten];

        // The field name roomSizeWidht is set as the component spells it. The 10 by 10 room size
        // matches RoomGenerator's rows, cols and tileSize of 1.
        Make("LevelGenerator").AddComponent<LevelGenerator>().Set("roomGenerator", _room).Set("rows", Rows).Set("cols", Cols)
            .Set("roomSizeWidht", 10).Set("roomSizeHeight", 10);
        var killZone = Make("KillZone");
        killZone.transform.position = new Vector3(0, -Rows * 5 - 5);
        Box(killZone, Cols * 10 + 40, 2, true);
        killZone.AddComponent<KillPlayerAndRestartLevel>();
    }

    /// <summary>
    /// The tag and layer are set when the object is made. Passing false to SetParent keeps the
    /// local position at zero, and a null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var gameObject = new GameObject(name) { tag = tag, layer = layer };
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    /// <summary>The player's shape, which its decoys share: a box body over round feet.</summary>
    static void Body(GameObject gameObject)
    {
        // The box spans y from -0.5 to 0.5. The circle at -0.4 with radius 0.3 reaches down to
        // -0.7, so the round feet stick out below the box.
        Box(gameObject, 0.8f, 1);
        var feet = gameObject.AddComponent<CircleCollider2D>();
        feet.radius = 0.3f;
        feet.offset = new Vector2(0, -0.4f);
    }

    static BoxCollider2D Box(GameObject gameObject, float width, float height, bool trigger = false)
    {
        // The collider is returned so that callers can set its offset.
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Button(string name, Transform parent, Object target, string method)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // The method is bound by name on the target. A null target adds nothing.
        if (target != null) button.onClick.AddPersistentListener(target, method);
    }

    static Slider Slider(string name, Transform parent, float max, float value, Object target = null, string method = null)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        // The maximum is set before the value because a Unity Slider clamps its value to its
        // range, whose default maximum is 1. Setting HealthBar's 100 first would leave it at 1.
        slider.maxValue = max;
        slider.value = value;
        // The listener is added after the first value is set, so setting that value does not call
        // the handler.
        if (target != null) slider.onValueChanged.AddPersistentListener(target, method);
        return slider;
    }

    /// <summary>Drops any earlier game, builds scene 0 and runs its first frame.</summary>
    public void Start()
    {
        // The pause flag is static and would otherwise carry a paused state over from the last
        // game into the new scene.
        GameManager.IS_GAME_PAUSED = false;
        Host.Start("Game", BuildScene);
        // One frame runs before the first status line, so that line shows the scene after its
        // first update.
        Host.Step();
    }

    /// <summary>Runs one typed line and returns what the screen shows after it.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so an empty or blank line reaches the default branch with no
        // words and runs one frame with no keys.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "map":
                    return Map() + Status();
                case "click":
                    var button = Find<Button>(words[1]);
                    // A frame still runs when the button is not interactable. Only its listeners
                    // are skipped.
                    if (button.IsInteractable()) Handle(button.onClick.Invoke);
                    Host.Step();
                    break;
                case "slide":
                    var slider = Find<Slider>(words[1]);
                    // The invariant culture makes "0.5" parse the same way whatever the machine's
                    // culture is.
                    float value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    // In Unity, setting a Slider's value to a different number raises
                    // onValueChanged, so this runs the slider's persistent listener.
                    Handle(() => slider.value = value);
                    Host.Step();
                    break;
                case "hover":
                case "leave":
                    var pointer = Find<PointerEvents>(words[1]);
                    // "hover" invokes onEnter and "leave" invokes onExit.
                    Handle((words[0] == "hover" ? pointer.onEnter : pointer.onExit).Invoke);
                    Host.Step();
                    break;
                default:
                    int frames = 1;
                    var keys = new List<KeyCode>();
                    foreach (string word in words)
                    {
                        // A word such as "x30" sets the frame count, and the last one wins. Any
                        // other word, such as "x" alone or "space", is parsed as a KeyCode
                        // ignoring case. "right space x10" holds Right and Space for 10 frames. A
                        // count of 0 or below runs no frames, but the release still happens.
                        if (word.Length > 1 && word[0] == 'x' && int.TryParse(word.Substring(1), out int count)) frames = count;
                        else keys.Add(Enum.Parse<KeyCode>(word, true));
                    }
                    // Each line is a new press of its keys.
                    Host.Release();
                    // Each frame gets a fresh array of the same keys.
                    for (int i = 0; i < frames; i++) Host.Step(keys.ToArray());
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
        {
            return "? " + e.Message;
        }
        return Status();
    }

    /// <summary>Runs a UI handler as Unity's event system does: an exception it throws is logged and the game goes on.</summary>
    static void Handle(Action handler)
    {
        // An exception thrown by a UI listener is logged, and Run still steps and returns the
        // status.
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// GameObject.Find sees only active objects. A missing object and an object without a T
    /// component both end up as InvalidOperationException, which Run reports.
    /// </summary>
    static T Find<T>(string name) where T : Component =>
        GameObject.Find(name)?.GetComponent<T>() ?? throw new InvalidOperationException("nothing active named " + name + " takes that");

    /// <summary>One line: time, the player, the menus, the enemies and the volumes.</summary>
    public string Status()
    {
        var parts = new List<string> { $"t={Time.time:0.00}" };
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player == null) parts.Add("no player");
        else
        {
            // Child 1 is the Canvas and child 0 is the Sprite, as Player() orders them.
            var canvas = player.transform.GetChild(1);
            var window = canvas.Find("LevelWindow");
            var skills = player.GetComponent<Player>().GetPlayerSkills();
            // The template slot is skipped. Each other slot prints as its keybind text followed by
            // its image's sprite name, or empty when it has no sprite.
            var slots = canvas.Find("SkillBar").Cast<Transform>().Where(slot => slot.name != "SkillTemplate")
                .Select(slot => slot.Find("SkillKeybind").GetComponent<TextMeshProUGUI>().text + " " + slot.Find("SkillImage").GetComponent<Image>().sprite?.name);
            var sprite = player.transform.GetChild(0);
            parts.Add($"pos={(Vector2)player.transform.position} vel={player.GetComponent<Rigidbody2D>().velocity} scale={player.transform.localScale.x}");
            parts.Add($"health={canvas.Find("HealthBar").GetComponent<Slider>().value:0} {window.Find("LevelText").GetComponent<Text>().text}");
            if (GameObject.Find("EnlightenedBar") is GameObject enlightened) parts.Add($"enlightened={enlightened.GetComponent<Slider>().value:0.00}");
            parts.Add($"xp={window.Find("ExperienceBar").GetComponent<Slider>().value:0.00} points={skills.GetSkillPoints()}");
            parts.Add($"skills=[{string.Join(",", Enum.GetValues<PlayerSkills.SkillType>().Where(skills.IsSkillUnlocked))}] bar=[{string.Join(", ", slots)}]");
            parts.Add($"state={sprite.GetComponent<PlayerTransformationStateHandler>().GetState()} controller={sprite.GetComponent<Animator>().runtimeAnimatorController?.name ?? "none"}");
        }
        // A menu is listed only while it is active, because GameObject.Find skips inactive
        // objects. Canvas is the player's canvas.
        parts.Add($"paused={GameManager.IS_GAME_PAUSED} menus=[{string.Join(",", new[] { "Canvas", "PauseMenu", "SoundMenu", "SettingsPanel" }.Where(m => GameObject.Find(m) != null))}]");
        if (GameObject.Find("SettingsPanel") != null) parts.Add($"settings={GameObject.Find("VolumeText").GetComponent<Text>().text} {GameObject.Find("Speaker").GetComponent<Image>().sprite?.name}");
        // Newlines in the tooltip become " / " so that the status stays on one line.
        if (GameObject.Find("Tooltip") is GameObject tooltip) parts.Add($"tooltip=\"{tooltip.GetComponent<Text>().text.Trim().Replace("\n", " / ")}\"");
        var dieMenu = GameObject.FindGameObjectWithTag("DieMenu");
        if (dieMenu != null) parts.Add($"died={dieMenu.transform.GetChild(1).GetComponent<Text>().text}");
        parts.Add($"enemies={GameObject.FindGameObjectsWithTag("Enemy").Length}");
        var gameManager = GameManager.Instance;
        // When there is no player the second volume prints empty, since the null-conditional
        // yields null.
        if (gameManager != null) parts.Add($"volume={gameManager.GetComponent<AudioSource>().volume:0.00}/{player?.GetComponent<AudioSource>().volume:0.00}");
        return string.Join(" ", parts);
    }

    /// <summary>The level, a character a tile, top row first, with @ the player, E the enemies and D a decoy.</summary>
    public string Map()
    {
        var cells = new Dictionary<(int, int), char>();
        foreach (Transform room in Object.FindObjectOfType<LevelGenerator>().transform)
        {
            // The "(Clone)" suffix is removed so the tile name matches BlockNames. A name not in
            // the list gives index -1, and indexing the string with it throws
            // IndexOutOfRangeException, which Run reports. When two tiles share a cell, the later
            // one wins.
            foreach (Transform tile in room) cells[Cell(tile)] = BlockChars[Array.IndexOf(BlockNames, tile.name.Replace("(Clone)", ""))];
        }
        // The bounds come from the tiles alone, taken before actors are drawn, so an actor outside
        // the tiles is not printed. With no tiles, Min throws InvalidOperationException, which Run
        // reports.
        int left = cells.Keys.Min(c => c.Item1), right = cells.Keys.Max(c => c.Item1), bottom = cells.Keys.Min(c => c.Item2), top = cells.Keys.Max(c => c.Item2);
        foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy")) cells[Cell(enemy.transform)] = 'E';
        foreach (var decoy in GameObject.FindGameObjectsWithTag("Decoy")) cells[Cell(decoy.transform)] = 'D';
        var player = GameObject.FindGameObjectWithTag("Player");
        // The player is drawn last, so @ covers enemies and decoys, and decoys cover enemies.
        if (player != null) cells[Cell(player.transform)] = '@';
        var map = new System.Text.StringBuilder();
        // Rows go from the highest y down, so the top of the level prints first. Cells with no
        // entry print as spaces.
        for (int y = top; y >= bottom; y--)
        {
            for (int x = left; x <= right; x++) map.Append(cells.GetValueOrDefault((x, y), ' '));
            map.Append('\n');
        }
        return map.ToString();
    }

    /// <summary>
    /// Flooring sends negative positions to the cell below or to the left. (2.7, -0.2) gives (2,
    /// -1), where a plain int cast would give (2, 0).
    /// </summary>
    static (int, int) Cell(Transform transform) => ((int)Math.Floor(transform.position.x), (int)Math.Floor(transform.position.y));
}

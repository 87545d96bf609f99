/*
 * Builds the game scene entirely from code: assets first, then templates held under an inactive
 * Prefabs holder, then the world, player, pets, enemies and UI, and finally the event wiring
 * between them. Two static fields carry state across the helpers. s_roots gathers each top-level
 * object made by Root, and s_prefabs is the holder every Prefab call parents to. BuildGame resets
 * both before anything else, so Root and Prefab are only meaningful once it has started. The roots
 * are only switched on in BuildGame's last loop, after every field, button and listener has been
 * set. The partial helpers (Pets, PowerUps, PetSlots, Results, BossBanner, BuildMenus) are called
 * in a fixed order, because each needs objects made before it.
 */
using System.Collections.Generic;
using System.IO;
using DorraVex;
using Fancy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// Scene 1, the game: its assets, prefabs, world and UI, wired as the game's scene wires them.
    /// Art, sound and models are blank placeholders.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Top-level objects in creation order; BuildGame's last loop activates each one, and
        /// templates never land here because they hang under s_prefabs instead.
        /// </summary>
        private static readonly List<GameObject> s_roots = new List<GameObject>();
        /// <summary>
        /// Shared holder for templates, also used by BuildMenus as the parent for the cloned second
        /// character and Night theme prefabs; it is replaced on each BuildGame.
        /// </summary>
        private static GameObject s_prefabs;

        private static GameObject Root(string name)
        {
            // No parent and the false flag, as Panel uses; the object stays off until the end of
            // BuildGame turns every root on.
            var go = Obj(name, (Transform)null, false);
            s_roots.Add(go);
            return go;
        }

        /// <summary>
        /// A template: active itself but under an inactive holder, so its clones come out active.
        /// </summary>
        private static GameObject Prefab(string name, string layer = null)
        {
            // Parented to the holder rather than made a root, so the final activation loop leaves
            // templates where they are.
            var go = Obj(name, s_prefabs);
            if (layer != null)
                go.layer = LayerMask.NameToLayer(layer);
            return go;
        }

        private static T Body<T>(GameObject go, bool kinematic, float gravity = 0f) where T : Collider2D
        {
            // The body is added before the collider; gravity defaults to 0, so only callers
            // passing 1f (gems and pickups) fall, and kinematic bodies (bullet, character, arrow)
            // move only by their own scripts.
            var body = go.AddComponent<Rigidbody2D>();
            body.isKinematic = kinematic;
            body.gravityScale = gravity;
            return go.AddComponent<T>();
        }

        private static Button Button(string name, Transform parent, UnityAction onClick)
        {
            // Each call makes a new object under parent with the listener attached at once; the
            // Image gives the button something to show and click.
            var go = Obj(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Makes the object in owner's GameObject field a button that runs onClick.
        /// </summary>
        private static void Clickable(object owner, string field, UnityAction onClick)
        {
            // Unlike Button, this does not create the object: it decorates one another component
            // already holds in a field, such as the offline double button or the game over
            // buttons.
            var go = (GameObject)Get(owner, field);
            go.AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(onClick);
        }

        private static void On(UnityEvent unityEvent, params UnityAction[] actions)
        {
            // Listeners are added in the order given, which is the order the event later runs them
            // in, e.g. theme, player and pet reload before enemy cleanup.
            foreach (var action in actions)
                unityEvent.AddListener(action);
        }

        private static UnityEvent Event(object owner, string field)
        {
            // The field must hold a UnityEvent; a value of another type makes the cast throw, and
            // a null field passes through as null and fails later in On.
            return (UnityEvent)Get(owner, field);
        }

        public static void BuildGame()
        {
            // Clearing first keeps roots from an earlier build out of this build's activation
            // loop.
            s_roots.Clear();
            s_prefabs = Obj("Prefabs", (Transform)null, false);

            // Assets.
            var gameplay = Asset<Gameplay>();
            // The session gets its own LevelStats asset in its _currentLevel field.
            var session = Asset<SessionStats>("_currentLevel", Asset<LevelStats>());
            var gemSettings = Asset<GemSettings>();
            // One shared list of living enemies, handed to BuffHelper, EnemyManager, the Fist
            // pickup and the BlackHole pet so they all see the same enemies.
            var aliveEnemies = Asset<EnemyList>();
            var activePowerUps = Asset<PowerUpList>();
            // Raised from the store and the game over panel; its only listener is
            // GameManager.Reset, added in the wiring section.
            var restartEvent = Asset<GameEvent>();
            // Raised by the resurrect panel; GameManager.StartSecondChance listens to it.
            var secondChanceEvent = Asset<GameEvent>();

            // Prefabs.
            var hitVfx = Prefab("HitEnemyVFX");
            var dieVfx = Prefab("EnemyDieVFX");
            var enemySkin = Prefab("EnemySkin");
            enemySkin.AddComponent<MeshRenderer>();
            Add<RotateTransform>(enemySkin);
            var containerSkin = Prefab("PowerUpContainer");
            var containerRenderer = containerSkin.AddComponent<MeshRenderer>();
            // Three material slots to go with the three background textures handed to
            // PowerUpContainer below.
            containerRenderer.sharedMaterials = new[] { new Material(), new Material(), new Material() };
            Add<RotateTransform>(containerSkin);
            Add<PowerUpContainer>(containerSkin, "backgroundRenderer", containerRenderer,
                "backgroundTextures", new[] { new Texture2D("ContainerWhole"), new Texture2D("ContainerCracked"), new Texture2D("ContainerBreaking") });
            // Enemy and boss share EnemyPrefab; the flag picks the boss components and start
            // position.
            var enemy = EnemyPrefab("Enemy", aliveEnemies);
            var boss = EnemyPrefab("Boss", aliveEnemies, true);
            var theme = Prefab("Theme");
            // The theme bundles the enemy, boss, skins, colours, container skin and VFX templates;
            // the Day theme uses this prefab, and BuildMenus clones it for Night.
            Add<Theme>(theme, "_enemyColors", new[] { Color.red, Color.yellow, Color.green }, "_enemyPrefab", enemy,
                "_enemySkins", new List<GameObject> { enemySkin }, "_powerUpContainerSkin", containerSkin, "_bossPrefab", boss,
                "_hitEnemyVFXPrefab", hitVfx, "_enemyDieVFXPrefab", dieVfx);

            var bullet = Prefab("Bullet");
            // Kinematic with no gravity and a trigger collider: it flies by its own script and
            // reports overlaps without pushing anything.
            Body<BoxCollider2D>(bullet, true).isTrigger = true;
            Add<Bullet>(bullet);
            var character = Prefab("Character");
            Add<Blink>(character);
            Obj("Model", character).AddComponent<Animator>();
            // Kinematic too, so the character is positioned by PlayerMovement rather than by
            // physics.
            var characterCollider = Body<CircleCollider2D>(character, true);
            characterCollider.radius = 0.4f;
            Add<CharacterCollider>(character, "_collider", characterCollider);

            // On the Gem layer so the collision matrix below lets gems pass through enemies,
            // power-ups and other gems; gravity 1 makes it drop and settle.
            var gem = Prefab("Gem", "Gem");
            Body<CircleCollider2D>(gem, false, 1f).radius = 0.2f;
            Add<Blink>(gem);
            Add<DroppableBehaviour>(gem, "_rigidbody", gem.GetComponent<Rigidbody2D>());
            Add<LifeControl>(gem, "_blink", gem.GetComponent<Blink>());
            Add<Gem>(gem);
            var gemDummy = Prefab("GemDummy");
            Add<GemDummy>(gemDummy);

            // World: the layer collision matrix lets enemies, gems and power-ups pass through each other.
            foreach (var pair in new[] { ("Enemy", "Enemy"), ("Enemy", "Gem"), ("Gem", "Gem"), ("Enemy", "PowerUp"), ("Gem", "PowerUp"), ("PowerUp", "PowerUp") })
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(pair.Item1), LayerMask.NameToLayer(pair.Item2));
            var data = Root("UserData");
            Add<UserDataLoader>(data, "gameplay", gameplay, "gameSession", session, "gemSettings", gemSettings);
            var services = Root("Services");
            Add<EventSystem>(services);
            // Both languages are read from disk here; a missing JSON file makes File.ReadAllText
            // throw and stops the build.
            Add<LocalizationManager>(services, "languages", new[] { Language(services, "English"), Language(services, "Chinese") });
            Add<AudioController>(services, "playingBg", new[] { new AudioClip("Battle", 60f) });
            Add<VibrationController>(services);
            Add<BuffHelper>(services, "aliveEnemies", aliveEnemies);
            Add<MessageBar>(services);
            // One character, whose light and dark bullets are the same template; BuildMenus copies
            // this entry into a second character.
            Add<CharacterDatabase>(services, "_characters", new[] { new CharacterDefinition { id = "1", name = "Hero", prefab = character, lightBulletPrefab = bullet, darkBulletPrefab = bullet, bulletPadding = 0.2f } });
            Add<ThemeDatabase>(services, "_themes", new[] { new ThemeDefinition { id = "1", name = "Day", prefab = theme } });
            // The pet list is also read back by PetSlots through GetAllPets, so each pet defined
            // here gets one slot in the upgrade panel.
            var petDatabase = Add<PetDatabase>(services, "_pets", Pets(aliveEnemies));

            var camera = Root("Main Camera");
            camera.tag = "MainCamera";
            // Centred above the stage, whose solid walls run from x -5 to 5 and y -1 to 11.
            camera.transform.position = new Vector3(0f, 2.5f, -10f);
            Add<Camera>(camera);
            Add<CameraSizeAdapter>(camera);
            Add<ShakeCamera>(camera);

            var stage = Root("Stage");
            // Solid walls (not triggers) at x ±5, each 30 high centred on y 5, so they span y -10
            // to 20.
            Wall("Left", stage, new Vector3(-5f, 5f, 0f), new Vector2(1f, 30f), "Wall");
            Wall("Right", stage, new Vector3(5f, 5f, 0f), new Vector2(1f, 30f), "Wall");
            Wall("Bottom", stage, new Vector3(0f, -1f, 0f), new Vector2(12f, 1f), "Wall");
            Wall("Top", stage, new Vector3(0f, 11f, 0f), new Vector2(12f, 1f), "Wall");
            // Recycle walls sit outside the solid box: this top one at y 12 spans x -8.5 to 8.5,
            // and the side ones stand at x ±8.
            Wall("Recycle", stage, new Vector3(0f, 12f, 0f), new Vector2(17f, 1f), "Recycle");
            Wall("Recycle", stage, new Vector3(-8f, 5f, 0f), new Vector2(1f, 30f), "Recycle");
            Wall("Recycle", stage, new Vector3(8f, 5f, 0f), new Vector2(1f, 30f), "Recycle");
            var safeZone = Obj("SafeZone", stage);
            var safeTop = Obj("Top", safeZone);
            // The safe zone's top marker starts at y 9, below the top wall at 11; SafeZoneAdapter
            // moves it relative to the camera centre.
            safeTop.transform.position = new Vector3(0f, 9f, 0f);
            Add<SafeZoneAdapter>(safeZone, "_cameraCenter", camera.transform, "_YAdaptTargets", new[] { safeTop.transform });
            Add<GroundAdapter>(Obj("Ground", stage));
            var themeController = Add<ThemeController>(Obj("ThemeRoot", stage));

            var player = Root("Player");
            // Touches are unprojected through the main camera made above.
            var touch = Add<ScreenTouchHandler>(player, "unprojectCamera", camera.GetComponent<Camera>());
            var health = Add<PlayerHealth>(player);
            var playerCharacter = Add<PlayerCharacter>(player);
            var movement = Add<PlayerMovement>(player);
            var shooting = Add<PlayerShooting>(player);
            var abilities = Add<PlayerAbilities>(player, "_activePowerUpList", activePowerUps);
            // PlayerController holds every player part; the wiring section calls its Reload,
            // StartPlaying, EndPlaying and LifeContinued.
            var playerController = Add<PlayerController>(player, "_health", health, "_character", playerCharacter,
                "_movement", movement, "_shooting", shooting, "_abilities", abilities, "_touchHandler", touch);

            var pets = Root("Pets");
            var petMovement = Add<PetMovement>(pets);
            // The pet controller follows the player through playerController, so the player root
            // must exist first.
            var petController = Add<PetController>(pets, "_playerController", playerController, "_petMovement", petMovement);

            var enemies = Root("Enemies");
            // A single gem kind worth 1.
            var gemSpawner = Add<GemSpawner>(enemies, "_gemPrefab", gem, "_gemDummyPrefab", gemDummy,
                "_gemInfos", new[] { new GemInfo { value = 1, material = new Material() } });
            // Five pickup templates, one per power-up kind, built by PowerUps.
            var powerUpSpawner = Add<PowerUpItemSpawner>(enemies, "powerUpPrefabs", PowerUps(aliveEnemies));
            // EnemyManager owns both spawners and the shared enemy list; its onAllEnemiesKilled
            // tells GameManager the level is cleared.
            var enemyManager = Add<EnemyManager>(enemies, "gemSpawner", gemSpawner, "powerUpItemSpawner", powerUpSpawner, "aliveEnemies", aliveEnemies);

            // UI.
            var canvas = Root("Canvas").AddComponent<RectTransform>();
            Obj("GemUIAnimationPanel", canvas);
            // The timer controller goes on the canvas object itself, fed by the same active
            // power-up list as PlayerAbilities.
            PowerUpTimers(canvas, activePowerUps);
            var gemBar = Obj("GemBar", canvas);
            Add<GemBar>(gemBar, "_positionAdjuster", Adjuster(gemBar));
            var levelGemBar = Obj("LevelGemBar", canvas);
            Add<LevelGemBar>(levelGemBar, "_positionAdjuster", Adjuster(levelGemBar));
            ((GameObject)Get(levelGemBar.GetComponent<LevelGemBar>(), "_gemIcon")).transform.position = new Vector3(600f, 1200f, 0f);

            var unlockPanel = Panel("UnlockSuccessPanel", canvas);
            var unlockAnimation = Add<SettingAnimationController>(unlockPanel);
            var unlockSuccess = Add<UnlockSuccessController>(unlockPanel, "_animationController", unlockAnimation);
            Button("UnlockCloseButton", unlockPanel.transform, unlockSuccess.Hide);

            // One gem-collect animation shared by the offline income panel and the game over
            // panel.
            var collectGems = Add<CollectGemAnimation>(Obj("CollectGemAnimation", canvas));
            var offlinePanel = Panel("OfflineIncomePanel", canvas);
            var offlineAnimation = Add<SettingAnimationController>(offlinePanel);
            var offline = Add<OfflineIncomeController>(offlinePanel, "_animationController", offlineAnimation, "_collectGemAnimation", collectGems);
            Button("GemEarnedButton", offlinePanel.transform, offline.onGemEarnedButtonClick);
            Clickable(offline, "_doubleButton", offline.OnDoubleBonusButtonClick);

            var upgradePanel = Panel("UpgradePanel", canvas);
            var upgradeAnimation = Add<UpgradeAnimationController>(upgradePanel);
            // The menu panel is made before UpgradeController because the upgrade guide lives
            // under it and both the upgrade and menu controllers need the guide.
            var menuPanel = Panel("MainMenuPanel", canvas);
            var guideObject = Obj("UpgradeGuide", menuPanel);
            var guide = Add<UpgradeGuideController>(guideObject, "_arrows", new[] { Image("Arrow1", guideObject), Image("Arrow2", guideObject), Image("Arrow3", guideObject) });
            var upgrade = Add<UpgradeController>(upgradePanel, "_upgradeAnimationController", upgradeAnimation, "_upgradeGuideController", guide,
                "_unlockSuccessController", unlockSuccess, "_upgradePanels", new[] { Obj("FireUpgrades", upgradePanel), Obj("PetUpgrades", upgradePanel), Obj("GemUpgrades", upgradePanel) });
            // Needs the pet database filled at the Services step and the pet controller, whose
            // Reload runs when the panel's reload event fires.
            PetSlots(upgrade, upgradePanel, petController, petDatabase);
            Button("UpgradeCloseButton", upgradePanel.transform, () => upgradeAnimation.Out(null));

            var menuAnimation = Add<MainMenuAnimationController>(menuPanel, "_upgradeAnimationController", upgradeAnimation,
                "_upgradeGuideController", guide, "_upgradeController", upgrade);
            var menu = Add<MainMenuController>(menuPanel, "_animationController", menuAnimation, "_offlineIncomeController", offline,
                "_unlockSuccessController", unlockSuccess);
            Button("UpgradeButton", menuPanel.transform, upgradeAnimation.In);

            var prizePanel = Panel("PrizePanel", canvas);
            var prizeAnimation = Add<SettingAnimationController>(prizePanel);
            // Two prize items and texts, named PrizeItem1/PrizeItem2 and PrizeText1/PrizeText2.
            var prize = Add<PrizeController>(prizePanel, "_animationController", prizeAnimation, "_items", Rects("PrizeItem", prizePanel, 2), "_texts", Texts("PrizeText", prizePanel, 2));
            Button("PrizeStartButton", prizePanel.transform, prize.OnStartButtonClick);

            var gameOverPanel = Panel("GameOverPanel", canvas);
            var gameOverAnimation = Add<GameOverAnimationController>(gameOverPanel);
            var gameOver = Add<GameOverController>(gameOverPanel, "_mainMenuController", menu, "_positionAdjuster", Adjuster(gameOverPanel),
                "_collectGemAnimation", collectGems, "_prizeController", prize, "_uiRestartEvent", restartEvent);
            ((Button)Get(gameOverAnimation, "_normalCollectBtn")).onClick.AddListener(gameOver.OnNormalCollectBtnClick);
            Clickable(gameOver, "_doubleEarnBtn", gameOver.OnDoubleCollectBtnClick);
            Clickable(gameOver, "_prizeStartBtn", gameOver.OnPrizeButtonCLick);
            // Reparents the double-earn and prize buttons made clickable just above, and sets the
            // prize speed and ad weight.
            Results(upgrade, prize, gameOver, gameOverAnimation);
            On(Event(gameOverAnimation, "_scorePanelInFinishEvent"), gameOver.OnLevelProgressAnimationCompleted);

            var passPanel = Panel("LevelPassPanel", canvas);
            // The level pass animation is given the game over panel object.
            var passAnimation = Add<LevelPassAnimationController>(passPanel, "_gameOverPanel", gameOverPanel);

            var levelInfoPanel = Panel("LevelInfoPanel", canvas);
            var resurrectPanel = Panel("ResurrectPanel", canvas);
            var resurrectAnimation = Add<SettingAnimationController>(resurrectPanel);
            var resurrect = Add<ResurrectController>(resurrectPanel, "_gameOverPanel", passPanel, "_uISecondChanceEvent", secondChanceEvent, "_levelInfoPanel", levelInfoPanel);
            Clickable(resurrect, "_entryButton", resurrect.OnSurrectButtonClick);

            var bossPanel = Obj("BossAppearPanel", canvas);
            var bossAppear = Add<BossAppearAnimationController>(bossPanel);
            // Groups the banner parts under bossPanel and hides it.
            BossBanner(bossAppear);

            var levelInfoAnimation = Add<LevelInfoAnimationController>(levelInfoPanel);
            // LevelInfoController links the boss banner, the resurrect and level pass animations
            // and the pet controller; its fire events toggle shooting below.
            var levelInfo = Add<LevelInfoController>(levelInfoPanel, "fireworkVfxPrefab", Prefab("Firework"), "bossAppearAnimCtrler", bossAppear, "_adsResurrectAnimationController", resurrectAnimation,
                "_gameOverAnimationController", passAnimation, "_levelInfoAnimationController", levelInfoAnimation, "_petController", petController);
            Button("PauseButton", ((GameObject)Get(levelInfo, "_playingPanel")).transform, levelInfo.OnPause);
            Button("ResumeButton", ((GameObject)Get(levelInfo, "_pausePanel")).transform, levelInfo.OnResume);
            ((GameObject)Get(levelInfo, "_pausePanel")).SetActive(false);

            // Tapping the start panel first moves the menu out to the level info panel, then
            // starts a new game.
            var startPanel = Obj("TapToStartPanel", menuPanel);
            var gameManagerGo = Root("GameManager");
            var gameManager = Add<GameManager>(gameManagerGo);
            On(Add<FingerDownHandler>(startPanel).OnFingerDown, () => menuAnimation.Out(levelInfoPanel), gameManager.StartNewGame);

            // Runs after the menu and stage exist: it adds store and settings buttons to menuPanel
            // and finds Ground and SafeZone/Top by path, so those names must stay as made above.
            BuildMenus(canvas, services, stage, menuPanel, menuAnimation, restartEvent);

            // Wiring the scene's events.
            restartEvent.onRaised.AddListener(gameManager.Reset);
            // On a second chance, GameManager raises onSecondChanceStart, which revives the player
            // and pets and resumes enemies.
            secondChanceEvent.onRaised.AddListener(gameManager.StartSecondChance);
            // A stage reload reloads theme, player and pet, then clears enemies.
            On(Event(gameManager, "onStageReload"), themeController.Reload, playerController.Reload, petController.Reload, enemyManager.CleanUp);
            On(Event(gameManager, "onWaitForNewGame"), menuAnimation.In);
            // Starting a level resets and resumes enemies, starts the player, shows the pet and
            // turns its ability on, then resets the level info.
            On(Event(gameManager, "onLevelReadyToStart"), enemyManager.ResetForNewLevel, enemyManager.Resume, playerController.StartPlaying,
                () => petController.ActivePet(true), () => petController.ActivePetAbility(true), levelInfo.ResetForNewLevel);
            // Passing a level pauses enemies, stops the player and the pet's ability, then shows
            // the pass screen; the pet itself stays active.
            On(Event(gameManager, "onLevelPassed"), enemyManager.Pause, playerController.EndPlaying, () => petController.ActivePetAbility(false), levelInfo.OnLevelPassed);
            On(Event(gameManager, "onGameOver"), levelInfo.OnGameOver);
            On(Event(gameManager, "onSecondChanceStart"), playerController.LifeContinued, petController.LifeContinued, enemyManager.Resume);
            // A death first tells GameManager, then stops the player, shows the pet's death VFX,
            // hides the pet and pauses enemies.
            On(health.onDied, gameManager.OnPlayerDied, playerController.EndPlaying, petController.ShowDieVfx,
                () => petController.ActivePet(false), enemyManager.Pause);
            // Player and pet finish reloading only after the character model reload reports back.
            On(playerCharacter.onReloadFinished, playerController.OnCharacterReloaded, petController.OnPlayerReloaded);
            On(Event(enemyManager, "onAllEnemiesKilled"), gameManager.OnAllEnemiesKilled);
            // Shooting is enabled and disabled only through these level info events.
            On(Event(levelInfo, "fireEnableEvent"), () => shooting.enabled = true);
            On(Event(levelInfo, "fireDisableEvent"), () => shooting.enabled = false);

            // The main menu is the scene's first screen: it starts with the scene, guide and all.
            menuPanel.SetActive(true);
            // Only roots are switched on; the Prefabs holder is not among them, so templates stay
            // under an inactive parent.
            foreach (var root in s_roots)
                root.SetActive(true);
        }

        private static GameObject EnemyPrefab(string name, EnemyList aliveEnemies, bool isBoss = false)
        {
            // Enemies and bosses live on the Enemy layer with a dynamic body and no gravity, so
            // they pass through each other per the collision matrix.
            var go = Prefab(name, "Enemy");
            Body<CircleCollider2D>(go, false).radius = 0.5f;
            if (isBoss)
            {
                Add<BossController>(go);
                Add<BossMovement>(go);
                // The boss template starts at y 6.
                go.transform.position = new Vector3(0f, 6f, 0f);
            }
            else
            {
                Add<EnemyController>(go);
                Add<EnemyMovement>(go);
                Add<EnemySkin>(go);
            }
            var valueCanvas = Obj("canvas", go);
            // Each enemy carries a child canvas with a value text for EnemyValue.
            Add<EnemyValue>(go, "_canvas", valueCanvas, "_valueText", Add<Text>(Obj("valueText", valueCanvas)));
            return go;
        }

        private static void Wall(string name, GameObject parent, Vector3 position, Vector2 size, string layer)
        {
            var wall = Obj(name, parent);
            wall.layer = LayerMask.NameToLayer(layer);
            wall.transform.position = position;
            var box = wall.AddComponent<BoxCollider2D>();
            box.size = size;
            // Only Recycle walls are triggers; the rest block bodies.
            box.isTrigger = layer == "Recycle";
        }

        private static GameObject Panel(string name, Transform canvas)
        {
            // Panels start hidden; the main menu panel is the only one turned on at the end of
            // BuildGame.
            var panel = Obj(name, canvas, false);
            panel.AddComponent<CanvasGroup>();
            return panel;
        }

        private static AdjustPositionByTextLength Adjuster(GameObject owner)
        {
            // The adjuster sits on a child named TextLength, not on the owner.
            return Add<AdjustPositionByTextLength>(Obj("TextLength", owner));
        }

        private static Image Image(string name, Transform parent)
        {
            return Obj(name, parent).AddComponent<Image>();
        }

        private static Image Image(string name, GameObject parent) => Image(name, parent.transform);

        private static RectTransform[] Rects(string name, GameObject parent, int count)
        {
            var rects = new RectTransform[count];
            // Names count from 1: a count of 2 gives PrizeItem1 and PrizeItem2.
            for (int i = 0; i < count; i++)
                rects[i] = (RectTransform)Obj(name + (i + 1), parent).transform;
            return rects;
        }

        private static Text[] Texts(string name, GameObject parent, int count)
        {
            var texts = new Text[count];
            for (int i = 0; i < count; i++)
                texts[i] = Add<Text>(Obj(name + (i + 1), parent));
            return texts;
        }

        /// <summary>
        /// One language's terms, read from the shipped Languages/NAME.json; sprite terms get a
        /// blank placeholder sprite.
        /// </summary>
        private static LanguageSource Language(GameObject owner, string name)
        {
            var source = Obj(name, owner).AddComponent<LanguageSource>();
            // Resolved against the application's base directory, e.g.
            // Resources/Languages/English.json.
            string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Languages", name + ".json");
            // Overwrites the fields of the component just added rather than making a new object.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(path), source);
            foreach (var term in source.termData)
            {
                // Only sprite terms lacking a sprite get one; terms that already have a sprite are
                // left as loaded.
                if (term.termType == TermType.Sprite && term.sprite == null)
                    term.sprite = (Sprite)System.Activator.CreateInstance(typeof(Sprite), true);
            }
            return source;
        }
    }
}

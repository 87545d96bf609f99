using DorraVex;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The game scene's fight content: the power-up pickups and their timer icons, the pets, the
    /// pet slots of the upgrade panel and the boss banner.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// One pickup per kind: it falls where its container broke, settles on the ground and
        /// lasts as long as its LifeControl.
        /// </summary>
        private static PowerUp[] PowerUps(EnemyList aliveEnemies)
        {
            var fist = Prefab("Fist");
            Add<FistMovement>(fist, "_aliveEnemies", aliveEnemies);
            var shield = Prefab("Shield");
            Add<Blink>(shield);
            var timeSlowAudio = new TimeSlowAudioHandler();
            Set(timeSlowAudio, "_audioClip", new[] { new AudioClip("TimeSlow", 0.2f) });
            return new PowerUp[]
            {
                Pickup<PowerUpGems>("Gems", 0f),
                Pickup<PowerUpBrother>("Brother", 10f),
                Pickup<PowerUpFist>("Fist", 10f, "fistPrefab", fist),
                Pickup<PowerUpTimeSlow>("TimeSlow", 10f, "_slowDownVfxPrefab", Prefab("SlowDownVFX"), "_audioHandler", timeSlowAudio),
                Pickup<PowerUpShield>("Shield", 10f, "shieldPrefab", shield),
            };
        }

        private static PowerUp Pickup<T>(string kind, float duration, params object[] fieldValues) where T : PowerUp
        {
            var go = Prefab("PowerUp" + kind, "PowerUp");
            Body<CircleCollider2D>(go, false, 1f).radius = 0.3f;
            Add<Blink>(go);
            Add<DroppableBehaviour>(go, "_rigidbody", go.GetComponent<Rigidbody2D>());
            Add<LifeControl>(go, "_blink", go.GetComponent<Blink>());
            var powerUp = Add<T>(go, fieldValues);
            Set(powerUp, "duration", duration, "spriteName", "PowerUp" + kind);
            return powerUp;
        }

        /// <summary>
        /// The timer icons sit on the canvas itself, one per running power-up.
        /// </summary>
        private static void PowerUpTimers(RectTransform canvas, PowerUpList activePowerUps)
        {
            var timer = Prefab("PowerUpTimer");
            timer.AddComponent<RectTransform>();
            Add<PowerUpIcon>(timer);
            Add<PowerUpTimerController>(canvas.gameObject, "_activePowerUpList", activePowerUps, "_powerUpTimerPrefab", timer);
        }

        /// <summary>
        /// One pet per ability kind; the first, "1", is PetProfile's default. Each has its own text
        /// and label terms in the language files.
        /// </summary>
        private static PetDefinition[] Pets(EnemyList aliveEnemies)
        {
            var fireGun = PetPrefab<FireGun>("FireGun", "_firePrefab", Prefab("FireBall"));
            var flame = (GameObject)Get(fireGun.GetComponent<FireGun>(), "_colliderGo");
            var flameBox = flame.AddComponent<BoxCollider2D>();
            flameBox.isTrigger = true;
            flameBox.offset = new Vector2(0f, 0.5f);
            flame.AddComponent<EnemyTrigger>();

            var stick = Prefab("Stick");
            var stickBox = stick.AddComponent<BoxCollider2D>();
            stickBox.isTrigger = true;
            stickBox.size = new Vector2(1f, 0.3f);
            stick.AddComponent<EnemyTrigger>();
            Add<Blink>(stick);
            Add<Stick>(stick, "_blink", stick.GetComponent<Blink>());

            var blackHole = Prefab("BlackHoleVFX");
            blackHole.transform.position = new Vector3(0f, 5f, 0f);

            var arrow = Prefab("Arrow");
            Body<BoxCollider2D>(arrow, true).isTrigger = true;
            Add<Arrow>(arrow);

            return new[]
            {
                Pet("1", PetPrefab<ShootingAddition>("ShootingAddition", "_playerVfxPrefab", Prefab("PetBuffVFX")), 0, 20f, 5f, 20f, 5f),
                Pet("2", PetPrefab<Snowstorm>("Snowstorm", "snowPrefab", Prefab("Snow")), 5, 30f, 2f, 50f, 5f),
                Pet("3", fireGun, 10, 0.5f, 0.05f, 50f, 5f),
                Pet("4", PetPrefab<BlackHole>("BlackHole", "_blackHolePrefab", blackHole, "aliveEnemies", aliveEnemies), 15, 2f, 0.2f, 3f, 0.5f),
                Pet("5", PetPrefab<StickPusher>("StickPusher", "_stickPrefab", stick), 20, 1.5f, 0.1f, 3f, 0.2f),
                Pet("6", PetPrefab<ArrowShooting>("ArrowShooting", "_arrowPrefab", arrow, "_bulletsTotal", 9, "_bulletsFireAtATime", 3), 25, 50f, 5f, 2f, 0.2f),
            };
        }

        private static GameObject PetPrefab<T>(string name, params object[] fieldValues) where T : PetAbility
        {
            var go = Prefab("Pet" + name);
            Add<Blink>(go);
            Add<T>(go, fieldValues);
            return go;
        }

        private static PetDefinition Pet(string id, GameObject prefab, int unlockLevel, float start1, float delta1, float start2, float delta2)
        {
            return new PetDefinition
            {
                id = id, prefab = prefab, unlockStats = "passedLevel", unlockValue = unlockLevel,
                ability1maxLevel = 10, ability2maxLevel = 10,
                abilityStartValue1 = start1, abilityDelta1 = delta1, abilityStartValue2 = start2, abilityDelta2 = delta2,
                abilityLabel1 = "Pet" + id + "Label1", abilityLabel2 = "Pet" + id + "Label2",
                abilityText1 = "Pet" + id + "Text1", abilityText2 = "Pet" + id + "Text2",
                customEvent1 = "pet" + id + "_1", customEvent2 = "pet" + id + "_2",
            };
        }

        /// <summary>
        /// A slot per pet in the upgrade panel: its select button picks the pet; closing the panel
        /// after a change reloads the pet.
        /// </summary>
        private static void PetSlots(UpgradeController upgrade, GameObject upgradePanel, PetController petController, PetDatabase petDatabase)
        {
            var pets = petDatabase.GetAllPets();
            var icons = new Image[pets.Length];
            var buttons = new Button[pets.Length];
            var shadows = new Image[pets.Length];
            for (int i = 0; i < pets.Length; i++)
            {
                string id = pets[i].id;
                icons[i] = Image("PetIcon" + id, upgradePanel);
                buttons[i] = Button("PetSelectButton" + id, upgradePanel.transform, () => upgrade.OnPetChange(id));
                shadows[i] = Image("PetShadow" + id, upgradePanel);
            }
            Set(upgrade, "_petIcons", icons, "_petSelectBtns", buttons, "_petShadows", shadows);
            On(Event(upgrade, "_reloadPetEvent"), petController.Reload);
        }

        /// <summary>
        /// The banner's parts move and fade with it, and it is hidden until a boss level shows it.
        /// </summary>
        private static void BossBanner(BossAppearAnimationController bossAppear)
        {
            var banner = (GameObject)Get(bossAppear, "bossPanel");
            foreach (var part in new[] { "textPanel", "iconPanel", "background" })
                ((GameObject)Get(bossAppear, part)).transform.SetParent(banner.transform, false);
            banner.SetActive(false);
        }
    }
}

using DorraVex;
using Fancy;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The game scene's menus beyond the main one: the second character and theme the unlocks reach,
    /// the store with its item tiles and unlock condition, the settings, and the placeholders that
    /// show where the layout put the ground and the safe zone.
    /// </summary>
    public static partial class Scenes
    {
        private static void BuildMenus(Transform canvas, GameObject services, GameObject stage, GameObject menuPanel,
            MainMenuAnimationController menuAnimation, GameEvent restartEvent)
        {
            // A second character and theme: a clone of the first, unlocked by one played game and
            // one passed level. Each theme shows its name on a placeholder for its background art.
            var characters = services.GetComponent<CharacterDatabase>();
            var hero = ((CharacterDefinition[])Get(characters, "_characters"))[0];
            var second = hero;
            second.id = "2";
            second.name = "Rookie";
            second.prefab = Object.Instantiate(hero.prefab, s_prefabs.transform);
            second.unlockStats = "gamePlayed";
            second.unlockValue = 1;
            Set(characters, "_characters", new[] { hero, second });

            var themes = services.GetComponent<ThemeDatabase>();
            var day = ((ThemeDefinition[])Get(themes, "_themes"))[0];
            Label("Background", day.prefab, day.name);
            var night = day;
            night.id = "2";
            night.name = "Night";
            night.prefab = Object.Instantiate(day.prefab, s_prefabs.transform);
            night.prefab.transform.Find("Background").GetComponent<Text>().text = night.name;
            night.unlockStats = "passedLevel";
            night.unlockValue = 1;
            Set(themes, "_themes", new[] { day, night });

            Label("Ground", stage.transform.Find("Ground").gameObject, "ground");
            Label("SafeZoneTop", stage.transform.Find("SafeZone/Top").gameObject, "safe zone top");

            // The store: opened from the menu, it goes back to the menu on close.
            var storePanel = Panel("StorePanel", canvas);
            StoreAnimationController storeAnimation = null;
            var storeBack = Button("StoreBackButton", storePanel.transform, () => storeAnimation.Out(menuPanel));
            storeAnimation = Add<StoreAnimationController>(storePanel, "_backBtn", storeBack.transform, "_storeTitle", Localized("StoreTitle", storePanel, "Store").transform);
            var conditionPanel = Panel("UnlockConditionPanel", canvas);
            var condition = Add<UnlockConditionController>(conditionPanel, "_animationController", Add<SettingAnimationController>(conditionPanel));
            Button("UnlockConditionBackButton", conditionPanel.transform, condition.Back);
            var content = (Transform)Get(storeAnimation, "_content");
            var store = storePanel.AddComponent<StoreController>();
            var characterPanel = ItemPanel("CharacterPanel", content, out var characterContent);
            var themePanel = ItemPanel("ThemePanel", content, out var themeContent);
            var randomCharacter = Item<ProductItem>("RandomCharacterItem", characterContent, store, store.OnCharacterRandomSelected);
            var randomTheme = Item<ProductItem>("RandomThemeItem", themeContent, store, store.OnThemeRandomSelected);
            Set(store, "_unlockIntroduceController", condition, "_characterPanel", characterPanel, "_themePanel", themePanel,
                "_characterItem", Item<CharacterItem>("CharacterItem", characterContent, store, null).gameObject,
                "_themeItem", Item<ThemeItem>("ThemeItem", themeContent, store, null).gameObject,
                "_randomCharacterItem", randomCharacter, "_randomThemeItem", randomTheme);
            Fill(store);
            On(Event(store, "_uiRestartGameEvent"), restartEvent.Raise);
            Button("CharacterTab", content, store.ShowCharacterPanel);
            Button("ThemeTab", content, store.ShowThemePanel);
            Button("StoreButton", menuPanel.transform, () => menuAnimation.Out(storePanel));

            // The settings.
            var settingPanel = Panel("SettingPanel", canvas);
            var settingAnimation = Add<SettingAnimationController>(settingPanel);
            Localized("SettingTitle", settingPanel, "Settings");
            var setting = settingPanel.AddComponent<SettingController>();
            Set(setting, "_audioBtn", Toggle("audioBtn", settingPanel, setting.OnAudioBtnClicked), "_shakeBtn", Toggle("shakeBtn", settingPanel, setting.OnShakeBtnClicked));
            Fill(setting);
            Button("SettingCloseButton", settingPanel.transform, () => settingAnimation.Out(null));
            Button("SettingsButton", menuPanel.transform, settingAnimation.In);
        }

        private static void Label(string name, GameObject owner, string text)
        {
            var label = Obj(name, owner).AddComponent<Text>();
            label.text = text;
        }

        private static Text Localized(string name, GameObject parent, string key)
        {
            var text = Obj(name, parent).AddComponent<Text>();
            Add<Localize>(text.gameObject, "key", key);
            return text;
        }

        /// <summary>
        /// A tab's scroll view: the tiles sit in its Content, three levels below the ScrollRect.
        /// </summary>
        private static GameObject ItemPanel(string name, Transform parent, out Transform content)
        {
            var panel = Obj(name, parent);
            panel.AddComponent<ScrollRect>();
            content = Obj("Content", Obj("Viewport", panel)).transform;
            return panel;
        }

        /// <summary>
        /// A store tile that pulses while selected. A random tile runs onClick; the others are
        /// hidden templates whose clones pass their click to the store.
        /// </summary>
        private static T Item<T>(string name, Transform parent, StoreController store, UnityEngine.Events.UnityAction onClick) where T : ProductItem
        {
            var go = Obj(name, parent, onClick != null);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            var pulse = Add<GoTweenLocalScaleAnimation>(go, "to", new Vector3(1.1f, 1.1f, 1f), "loop", -1, "loopType", GoLoopType.PingPong);
            pulse.enabled = false;
            var item = Add<T>(go, "storeController", store, "_scaleAnimation", pulse);
            button.onClick.AddListener(onClick ?? item.OnClicked);
            return item;
        }

        /// <summary>
        /// A switch: its first child is the knob the settings move.
        /// </summary>
        private static Button Toggle(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
        {
            var button = Button(name, parent.transform, onClick);
            Image("Knob", button.gameObject);
            return button;
        }
    }
}

/*
 * Runs the store screen, which has a character tab and a theme tab, each a grid of tiles cloned
 * from a template. On opening, the screen records the active ids and random flags, then builds the
 * character tiles. Each tab's tiles are built the first time that tab is shown during an opening,
 * and all tiles are destroyed on close. Clicks come back through OnItemClicked: an unlocked item
 * is selected, written to the profile and random is turned off, while a locked item shows its
 * unlock conditions. On close, profiles are saved and the restart event fires only if the
 * selection differs from the recorded values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace DorraVex
{

public class StoreController : MonoBehaviour {
	[SerializeField]
	private Image _bgImage;

	[SerializeField]
	private Image _tabBgImage;

	[SerializeField]
	private Sprite _tabCharacterSprite;

	[SerializeField]
	private Sprite _tabThemeSprite;

	[SerializeField]
	private GameObject _characterPanel;

	[SerializeField]
	private GameObject _characterItem;

	[SerializeField]
	private GameObject _themePanel;

	[SerializeField]
	private GameObject _themeItem;

	[SerializeField]
	private UnlockConditionController _unlockIntroduceController; 

	[SerializeField]
	private Text _unlockCountText;

	[SerializeField]
	private float _width = 330.0f;

	[SerializeField]
	private float _height = 440.0f;

	[SerializeField]
	private Color _characterBgColor;

	[SerializeField]
	private Color _themeBgColor;

	[SerializeField]
	private ProductItem _randomThemeItem;

	[SerializeField]
	private ProductItem _randomCharacterItem;

	[SerializeField]
	private float _characterReachBottom = -170.0f;

	[SerializeField]
	private float _themeReachBottom = 200.0f;

	[SerializeField]
	private UnityEngine.Events.UnityEvent _uiRestartGameEvent;

	/// <summary>
	/// The selected tile for each tab. It can be the random tile itself, or null when no tile
	/// matches the active id.
	/// </summary>
	private ProductItem _currentCharacterItem;

	private ProductItem _currentThemeItem;

	private List<GameObject> _characterItems;

	private List<GameObject> _themeItems;

	/// <summary>
	/// Snapshot taken in OnEnable and compared in OnDisable to decide whether to save and restart.
	/// </summary>
	private string _activeCharacterIdOnEnable;
	private string _activeThemeIdOnEnable;
	private bool _randomCharacterOnEnable;
	private bool _randomThemeOnEnable;

	private void Awake() {
		_characterItems = new List<GameObject>();
		_themeItems = new List<GameObject>();
	}

	private void Start() {
		// Start runs after the first OnEnable, so the character tiles and _currentCharacterItem
		// already exist when this runs.
		FocusToSelected(_currentCharacterItem.gameObject, _characterReachBottom);
	}

	private void OnEnable() {
		_activeCharacterIdOnEnable = CharacterProfile.instance.activeCharacterId;
		_activeThemeIdOnEnable = ThemeProfile.instance.activeThemeId;
		_randomCharacterOnEnable = CharacterProfile.instance.randomEnabled;
		_randomThemeOnEnable = ThemeProfile.instance.randomEnabled;
		ShowCharacterPanel();
	}

	private void OnDisable() {
		// Tiles are destroyed on every close, so the next opening rebuilds them and Init reads the
		// current lock state and progress again.
		foreach (GameObject go in _characterItems) {
			Destroy(go);
		}
		_characterItems.Clear();

		foreach (GameObject go in _themeItems) {
			Destroy(go);
		}
		_themeItems.Clear();

		bool hasChange = false;
		// Either a different active id or a changed random flag counts as a change. For example,
		// switching from random back to the same character still triggers a save.
		if (_activeCharacterIdOnEnable != CharacterProfile.instance.activeCharacterId ||
			_randomCharacterOnEnable != CharacterProfile.instance.randomEnabled) {
			CharacterProfile.instance.Save();
			hasChange = true;
		}
		if (_activeThemeIdOnEnable != ThemeProfile.instance.activeThemeId ||
			_randomThemeOnEnable != ThemeProfile.instance.randomEnabled) {
			ThemeProfile.instance.Save();
			hasChange = true;
		}

		if (hasChange) {
			_uiRestartGameEvent.Invoke();
		}
	}

	public void ShowCharacterPanel() {
		_bgImage.color = _characterBgColor;
		_tabBgImage.sprite = _tabCharacterSprite;
		_themePanel.SetActive(false);
		_characterPanel.SetActive(true);
		// Tiles are built once per opening. Later tab switches only toggle the panels and the count.
		if (_characterItems.Count > 0) {
			SetUnlockCount(CharacterProfile.instance.GetUnlockedCount(), UnitySingleton<CharacterDatabase>.instance.GetAllCharacters().Length);
			return;
		}

		string activeId = CharacterProfile.instance.activeCharacterId;

		CharacterDefinition[] characters = UnitySingleton<CharacterDatabase>.instance.GetAllCharacters();
		// first is the tile whose id matches the active id, not the first tile in the array; it is
		// null when no tile matches.
		ProductItem first = CreateCharacterPanel(_characterItem, characters, activeId, _characterItems);
		// With random on, the random tile gets the selection instead of the active character's
		// tile.
		if (CharacterProfile.instance.randomEnabled) {
			OnCharacterRandomSelected();
		} else {
			ChangeSelectedItem(ref _currentCharacterItem, first);
		}

		SetUnlockCount(CharacterProfile.instance.GetUnlockedCount(), characters.Length);	
		FocusToSelected(_currentCharacterItem.gameObject, _characterReachBottom);
	}

	public void ShowThemePanel() {
		_bgImage.color = _themeBgColor;
		_tabBgImage.sprite = _tabThemeSprite;
		_themePanel.SetActive(true);
		_characterPanel.SetActive(false);
		if (_themeItems.Count > 0) {
			SetUnlockCount(ThemeProfile.instance.GetUnlockedCount(), UnitySingleton<ThemeDatabase>.instance.GetAllThemes().Length);
			return;
		}

		string activeId = ThemeProfile.instance.activeThemeId;

		ThemeDefinition[] themes = UnitySingleton<ThemeDatabase>.instance.GetAllThemes();
		ProductItem first = CreateThemePanel(_themeItem, themes, activeId, _themeItems);
		if (ThemeProfile.instance.randomEnabled) {
			OnThemeRandomSelected();
		} else {
			ChangeSelectedItem(ref _currentThemeItem, first);
		}

		SetUnlockCount(ThemeProfile.instance.GetUnlockedCount(), themes.Length);
		FocusToSelected(_currentThemeItem.gameObject, _themeReachBottom);
	}

	private ProductItem CreateCharacterPanel(GameObject item, CharacterDefinition[] data, string activeId, List<GameObject> items) {
		CharacterItem activeItem = null;
		RectTransform itemRT = item.GetComponent<RectTransform>();
		// The template's own anchored position is the grid origin, and the clones are placed
		// relative to it.
		float xStartPoisition = itemRT.anchoredPosition.x;
		float yStartPosition = itemRT.anchoredPosition.y;
		for (int i = 0; i < data.Length; i++) {
			Vector2 anchorPostion = GetAnchorPositionByIndex(i, xStartPoisition, yStartPosition);
			CharacterItem m_item = CreateOneItem<CharacterItem>(item, anchorPostion, data[i]);
			if (activeId == m_item.character.id) {
				activeItem = m_item;
			}
			items.Add(m_item.gameObject);
		}
		return activeItem;
	}

	private ProductItem CreateThemePanel(GameObject item, ThemeDefinition[] data, string activeId, List<GameObject> items) {
		ThemeItem activeItem = null;
		RectTransform itemRT = item.GetComponent<RectTransform>();
		float xStartPoisition = itemRT.anchoredPosition.x;
		float yStartPosition = itemRT.anchoredPosition.y;
		for (int i = 0; i < data.Length; i++) {
			Vector2 anchorPostion = GetAnchorPositionByIndex(i, xStartPoisition, yStartPosition);
			ThemeItem m_item = CreateOneItem<ThemeItem>(item, anchorPostion, data[i]);
			if (activeId == m_item.theme.id) {
				activeItem = m_item;
			}
			items.Add(m_item.gameObject);
		}
		return activeItem;
	}

	private Vector2 GetAnchorPositionByIndex(int i, float xStartPoistion, float yStartPosition) {
		// Shifting the index by one leaves the first cell (row 0, column 0) empty. With 3 columns,
		// index 0 lands at column 1 of row 0 (x + 330 with the default width), and index 2 lands
		// at row 1, column 0 (y - 440 with the default height).
		i = i + 1;
		int horizontalCount = 3;
		int row = i / horizontalCount;
		int column = i % horizontalCount;
		return new Vector3(xStartPoistion + column * _width, yStartPosition - row * _height);
	}

	private T CreateOneItem<T> (GameObject item, Vector2 anchorPosition, object data) where T : ProductItem {
		GameObject go = GameObject.Instantiate(item, anchorPosition, Quaternion.identity);
		go.SetActive(true);
		RectTransform rt = go.GetComponent<RectTransform>();
		// Parenting with worldPositionStays false and then setting anchoredPosition places the
		// clone in the template's container at its grid position, whatever world position was
		// passed to Instantiate.
		go.transform.SetParent(item.transform.parent, false);
		rt.anchoredPosition = anchorPosition;
		// T must be a component on the template; Init then reads the profile and sets the icons
		// and lock state.
		T t = go.GetComponent<T>();
		t.Init(data);
		return t;
	}

	public void OnItemClicked(ProductItem item) {
		// The check is on the exact runtime type, so anything that is not exactly a CharacterItem
		// goes down the theme path.
		if (item.GetType() == typeof(CharacterItem)) {
			onCharacterClicked(item as CharacterItem);
		} else {
			onThemeClicked(item as ThemeItem);
		}
	}

	private void onCharacterClicked(CharacterItem item) {
		// Clicking the tile that is already selected does nothing when that item is unlocked.
		// After Init, item.data and item.character refer to the same object.
		if (item == _currentCharacterItem) {
			CharacterDefinition character = (CharacterDefinition)item.data;
			if (CharacterProfile.instance.IsCharacterUnlocked(character.id)) {
				return;
			}
		}

		// Selecting an unlocked character moves the highlight, turns the random tile off and
		// writes the id; saving waits until OnDisable.
		if (CharacterProfile.instance.IsCharacterUnlocked(item.character.id)) {
			ChangeSelectedItem(ref _currentCharacterItem, item);
			_randomCharacterItem.UnSelected();
			CharacterProfile.instance.randomEnabled = false;

			if (CharacterProfile.instance.activeCharacterId != item.character.id) {
				CharacterProfile.instance.activeCharacterId = item.character.id;	
			}
		} else {
			ShowUnlockPanel(item);
		}

		// The new-unlock flag is cleared on any click, locked or unlocked, in step with the red
		// point that OnClicked hides.
		if (CharacterProfile.instance.IsCharacterNewUnlocked(item.character.id)) {
			CharacterProfile.instance.NewUnlockCharacterDone(item.character.id);
		}
	}

	private void onThemeClicked(ThemeItem item) {
		if (item == _currentThemeItem) {
			ThemeDefinition theme = (ThemeDefinition)item.data;
			if (ThemeProfile.instance.IsThemeUnlocked(theme.id)) {
				return;
			}
		}

		if (ThemeProfile.instance.IsThemeUnlocked(item.theme.id)) {
			ChangeSelectedItem(ref _currentThemeItem, item);
			_randomThemeItem.UnSelected();
			ThemeProfile.instance.randomEnabled = false;

			if (ThemeProfile.instance.activeThemeId != item.theme.id) {
				ThemeProfile.instance.activeThemeId = item.theme.id;	
			}
		} else {
			ShowUnlockPanel(item);
		}
	
		if (ThemeProfile.instance.IsThemeNewUnlocked(item.theme.id)) {
			ThemeProfile.instance.NewUnlockThemeDone(item.theme.id);
		}
	}

	private void ShowUnlockPanel(ProductItem item) {
		_unlockIntroduceController.Show(item);
	}

	private void ChangeSelectedItem(ref ProductItem currentItem, ProductItem nextItem) {
		// A tile destroyed on an earlier close compares equal to null through Unity's overloaded
		// operator, so it is skipped.
		if (currentItem != null) {
			currentItem.UnSelected();
		}
		if (nextItem != null) {
			nextItem.Selected();
		}

		currentItem = nextItem;
	}

	public void OnCharacterRandomSelected() {
		// Makes the random tile current, so the next tile click deselects the random tile through
		// ChangeSelectedItem.
		if (_currentCharacterItem != null) {
			_currentCharacterItem.UnSelected();
			_currentCharacterItem = null;
		}
		_randomCharacterItem.Selected();
		_currentCharacterItem = _randomCharacterItem;
		CharacterProfile.instance.randomEnabled = true;
	}

	public void OnThemeRandomSelected() {
		if (_currentThemeItem != null) {
			_currentThemeItem.UnSelected();
			_currentThemeItem = null;
		}
		_randomThemeItem.Selected();
		_currentThemeItem = _randomThemeItem;
		ThemeProfile.instance.randomEnabled = true;
	}

	private void SetUnlockCount(int unlock, int total) {
		// For example, 4 unlocked out of 12 shows "4/12".
		_unlockCountText.text = string.Format("{0}/{1}", unlock, total);
	}

	private void FocusToSelected(GameObject selected, float reachBottom) {
		// The ScrollRect is looked up three parents above the tile.
		ScrollRect scrollRect = selected.transform.parent.parent.parent.GetComponent<ScrollRect>();
		// The view first resets to the top; only a tile at or below reachBottom scrolls it to the
		// bottom. With the character default of -170, a tile at y -450 sends the view to the
		// bottom, while a tile at -100 leaves it at the top.
		scrollRect.normalizedPosition = new Vector2(0.0f, 1.0f);
		Vector2 anchor = selected.GetComponent<RectTransform>().anchoredPosition;
		if (anchor.y <= reachBottom) {
			anchor = scrollRect.normalizedPosition;
			anchor.y = 0.0f;
			scrollRect.normalizedPosition = anchor;
		}
	}


}
}

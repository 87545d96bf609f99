/*
 * Base tile for the store grids. It holds the data it shows, switches between locked and unlocked
 * looks, and drives the selection visuals. A click hides the red point and goes to
 * StoreController.OnItemClicked, which then calls Selected or UnSelected on the tiles.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{

public class ProductItem : MonoBehaviour {
	public object data;

	public StoreController storeController;

	[SerializeField]
	private Image _background;

	[SerializeField]
	protected Image _icon1;

	[SerializeField]
	private Image _selected;

	[SerializeField]
	protected Slider _unlockProgressSlider;

	[SerializeField]
	private Image _lockImage;

	[SerializeField]
	protected GameObject _redPoint;

	[SerializeField]
	private Color _selectColor;

	[SerializeField]
	private Color _unSelectColor;

	[SerializeField]
	private GoTweenLocalScaleAnimation _scaleAnimation;

	/// <summary>
	/// Holds the pending tween that shrinks the tile back to scale one after it is deselected, so
	/// that Selected can cancel it.
	/// </summary>
	private GoTween _scaleToOneTween;

	public virtual void Init(object data) {
		this.data = data;
	}

	public virtual void OnClicked() {
		if (_redPoint != null) {
			_redPoint.SetActive(false);
		}
		storeController.OnItemClicked(this);
	}

	public virtual void Unlock() {
		_unlockProgressSlider.gameObject.SetActive(false);
		_lockImage.gameObject.SetActive(false);
	}

	public virtual void Lock() {
		_unlockProgressSlider.gameObject.SetActive(true);
		_lockImage.gameObject.SetActive(true);
	}

	// for store call
	public virtual void Selected() {
		// A scale-back tween that is still running would fight the re-enabled scale animation, so
		// it is destroyed first.
		if (_scaleToOneTween != null) {
			_scaleToOneTween.destroy();
			_scaleToOneTween = null;
		}
		_background.color = _selectColor;
		_selected.gameObject.SetActive(true);
		_scaleAnimation.enabled = true;
	}

	public virtual void UnSelected() {
		_background.color = _unSelectColor;
		_selected.gameObject.SetActive(false);
		_scaleAnimation.enabled = false;
		// Stopping the animation leaves the tile at whatever scale it had reached, so it is
		// tweened back to Vector3.one over 0.4 seconds.
		_scaleToOneTween = Go.to(_scaleAnimation.transform, 0.4f, new GoTweenConfig().scale(Vector3.one));
	}

	protected virtual void RefreshUnlockProgress() {
		// for sub class
	}

}
}

/*
 * Shows a floating "+value" label above a gem; the label is made from a prefab on first use and
 * reused by every later Play. Each run places it at the gem's screen point, rocks it between
 * +_rotateAngle and -_rotateAngle, pulses its color between two values and moves it up. When the
 * move ends, the looping tweens are destroyed and the label is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// an animation controller plays the animation of an plus number when an gem is collected
/// </summary>
/// 
namespace DorraVex
{
    public class GemNumberAnimationController : GemUIAnimationController
    {

        [SerializeField]
        private float _moveSpeed = 100;
        /// <summary>
        /// The label rises _moveSpeed × _moveDuration units over _moveDuration seconds: 100 × 2 =
        /// 200 with the defaults.
        /// </summary>
        [SerializeField]
        private float _moveDuration = 2;
        [SerializeField]
        private float _changeColorDuration = 0.2f;
        [SerializeField]
        private float _rotateDuration = 1;
        [SerializeField]
        private float _rotateAngle = 15;
        [SerializeField]
        private GameObject _animationPrefab;
        [SerializeField]
        private Color _startColor;
        [SerializeField]
        private Color _endColor;

        /// <summary>
        /// Created once and reused; _number and _rootRect belong to the same instance.
        /// </summary>
        private Transform _animationRoot;
        private Text _number;
        private RectTransform _rootRect;

        private GoTween _colorTween;
        /// <summary>
        /// Non-null only while a rise is running; its completion handler sets it back to null.
        /// </summary>
        private GoTween _moveTween;

        /// <summary>
        /// override
        /// </summary>
        public override void Play()
        {
            if (_animationRoot == null)
            {
                GameObject root = CreateUIObject(_animationPrefab);
                _animationRoot = root.transform;
                _number = root.GetComponentInChildren<Text>();
                _rootRect = root.GetComponent<RectTransform>();
            }

            // A Play while the label still rises first finishes that run, which stops its tweens,
            // so each run owns the label alone.
            if (_moveTween != null)
                _moveTween.complete();

            AlignObjectWithGem(_animationRoot);

            _number.text = "+" + _gem.value;
            // Starting at +angle and tweening to -angle with endless ping-pong keeps the label
            // rocking until the move's completion destroys the tween.
            _animationRoot.transform.localEulerAngles = new Vector3(0, 0, _rotateAngle);
            GoTween tween = Go.to(_animationRoot, _rotateDuration, new GoTweenConfig()
                .localEulerAngles(new Vector3(0, 0, -_rotateAngle))
                .setIterations(-1, GoLoopType.PingPong));

            _number.color = _startColor;
            StartTweenColor();

            // Read after AlignObjectWithGem, so the rise is measured from the gem's current screen
            // spot.
            Vector3 pos = _rootRect.anchoredPosition;
            pos.y += _moveSpeed * _moveDuration;
            _animationRoot.gameObject.SetActive(true);
            _moveTween = Go.to(_rootRect, _moveDuration, new GoTweenConfig()
                .anchoredPosition(pos)
                .onComplete(delegate (AbstractGoTween abs)
                {
                    _moveTween = null;
                    if (_colorTween != null)
                        _colorTween.destroy();
                    // The rotation and color tweens loop without end, so they are destroyed here
                    // rather than left running on the hidden label.
                    tween.destroy();
                    _animationRoot.gameObject.SetActive(false);
                }));
        }

        private void StartTweenColor()
        {
            _colorTween = Go.to(_number, _changeColorDuration, new GoTweenConfig()
                .colorProp("color", _endColor)
                .setIterations(-1, GoLoopType.PingPong));
        }
    }
}

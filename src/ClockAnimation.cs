/*
 * Shows a countdown clock. Play sets the label to the duration, such as "3s", and slides the clock
 * from its resting position to endX. The pointer then spins one full turn clockwise over the
 * duration, after which the callback runs and the clock slides back. The GoKit tweens chain
 * through their onComplete handlers, so each stage starts only when the previous one ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClockAnimation : MonoBehaviour
{
    [SerializeField] private RectTransform rootRectTrans;
    [SerializeField] private RectTransform pointerRectTrans;
    [SerializeField] private float moveDuration = 0.1f;
    [SerializeField]
    private float endX = 0;
    [SerializeField]
    private Text timeText;

    private Vector3 _beginPos = Vector3.zero;
    private Vector3 _endPos = Vector3.zero;

    private float _rotateDuration;

    private UnityAction _onComplete;

    private void Awake()
    {
        // The anchored position at Awake is taken as the hidden position; showing changes only x
        // and keeps y.
        _beginPos = rootRectTrans.anchoredPosition;
        _endPos = rootRectTrans.anchoredPosition;
        _endPos.x = endX;
    }

    public void Play(float duration, UnityAction onComplete = null)
    {
        _rotateDuration = duration;
        _onComplete = onComplete;

        if (timeText != null)
        {
            timeText.text = duration + "s";
        }

        Appear();
    }

    private void Appear()
    {
        rootRectTrans.anchoredPosition = _beginPos;
        Go.to(rootRectTrans, moveDuration, new GoTweenConfig().anchoredPosition(_endPos, false).setEaseType(GoEaseType.BackInOut).onComplete(onComplete => StartRotate()));
    }

    private void Disappear()
    {
        Go.to(rootRectTrans, moveDuration, new GoTweenConfig().anchoredPosition(_beginPos, false).setEaseType(GoEaseType.BackInOut).onComplete(onComplete => { }));
    }

    private void StartRotate()
    {
        // Rotates to an absolute z angle of -360, so the pointer turns clockwise; the callback
        // runs before the slide-out begins.
        Go.to(pointerRectTrans, _rotateDuration, new GoTweenConfig().localEulerAngles(new Vector3(0, 0, -360), false)
            .onComplete(onComplete =>
            {
                if (_onComplete != null)
                {
                    _onComplete();
                }
                Disappear();
            }));
    }
}

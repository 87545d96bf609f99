/*
 * Plays a boss-level intro banner whenever Reset is called for a boss level, and otherwise hides
 * the panel at once. For a boss level it shows the panel, starts the tweens, plays two audio clips
 * and raises onBossUIAppear straight away, without waiting for the animation. The icon and text
 * panels slide in along x while the background grows on y. When the background finishes, the whole
 * panel shakes, fades out, is deactivated and raises onBossUIDisappear. With the default fields
 * that chain takes 0.6 + 0.5 + 1 + 1 + 2.5 = 5.6 seconds.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class BossAppearAnimationController : MonoBehaviour
    {
        public UnityAction onBossUIAppear;
        public UnityAction onBossUIDisappear;
        [SerializeField] private GameObject bossPanel, textPanel, iconPanel, background;
        /// <summary>
        /// Not read anywhere in this class; each tween uses its own duration field instead.
        /// </summary>
        public float duration = 1;

        /// <summary>
        /// Delay shared by the slide tweens and the scale tween, so all three start together after
        /// this pause.
        /// </summary>
        [SerializeField] private float _delayTime = 0.6f;

        /// <summary>
        /// Offscreen x positions that the text and icon panels jump to before they slide back to
        /// their resting x.
        /// </summary>
        [SerializeField] private float textPanelStartX = 671.9f;
        [SerializeField] private float iconStartX = -651.9f;
        [SerializeField] private float moveDuration = 0.5f;
        [SerializeField] private float scaleDuration = 0.5f;
        [SerializeField] private float shakeDuration = 1f;
        [SerializeField] private Vector3 shakeMagnitude = Vector3.one;
        /// <summary>
        /// Pause between the end of the shake and the start of the alpha fade.
        /// </summary>
        [SerializeField] private float fadeoutDelay = 1;
        [SerializeField] private float fadeoutDuration = 2.5f;
        [SerializeField] private AudioClip _appearAudioClip;
        [SerializeField] private AudioClip _appearAudioClip2;

        private LevelStats _currentLevel;
        /// <summary>
        /// Set by PlayAppearAnimation and read later by StartShakeAndFadeOut, so the fade needs the
        /// appear animation to have run first.
        /// </summary>
        private CanvasGroup _cg;


        public void Reset()
        {
            _currentLevel = SessionStats.instance.currentLevel;
            // The banner is chosen from the current level in SessionStats each time, so calling
            // Reset again replays the intro or hides the panel again.
            if (_currentLevel.IsBossLevel())
            {
                bossPanel.SetActive(true);
                PlayAppearAnimation();
                UnitySingleton<AudioController>.instance.PlayAudio(_appearAudioClip);
                UnitySingleton<AudioController>.instance.PlayAudio(_appearAudioClip2);
                // Fires as soon as the animation starts; listeners that need the banner to be
                // finished should use onBossUIDisappear.
                onBossUIAppear();
            }
            else
            {
                bossPanel.SetActive(false);
                // Non-boss levels skip the animation and report the disappear event at once.
                onBossUIDisappear();
            }
        }

        void PlayAppearAnimation()
        {
            _cg = bossPanel.GetComponent<CanvasGroup>();
            // The previous run's fade leaves alpha at 0, so it must be restored before the panel
            // can show again.
            _cg.alpha = 1;
            //starting position offeset
            PlayMoveXAnimaition(iconPanel, moveDuration, iconStartX);
            PlayMoveXAnimaition(textPanel, moveDuration, textPanelStartX);
            PlayScaleYAnimaition(background, scaleDuration, 0);
        }

        /// <summary>
        /// Uses the panel's current anchored position as the target, so the resting layout must
        /// already be in place. For example, an icon at x = 0 jumps to -651.9 and, after
        /// _delayTime, slides back to 0 over the given duration.
        /// </summary>
        void PlayMoveXAnimaition(GameObject go, float duration, float startX)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            Vector3 dest = rt.anchoredPosition;
            Vector3 start = rt.anchoredPosition;
            start.x = startX;
            rt.anchoredPosition = start;
            Go.to(rt, duration, new GoTweenConfig().anchoredPosition(dest, false).setDelay(_delayTime));
        }

        /// <summary>
        /// Like the x slide, but it collapses the y scale to startScaleY and grows it back to the
        /// captured scale. Completion of this tween, not of the slides, drives the shake-and-fade
        /// step.
        /// </summary>
        void PlayScaleYAnimaition(GameObject go, float duration, float startScaleY)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            Vector3 dest = rt.localScale;
            Vector3 start = rt.localScale;
            start.y = startScaleY;
            rt.localScale = start;
            Go.to(rt, duration,
                new GoTweenConfig().scale(dest, false).setDelay(_delayTime).onComplete((onComplete) =>
                {
                    OnScaleCompleted();
                }));
        }

        void OnScaleCompleted()
        {
            StartShakeAndFadeOut();
        }


        void StartShakeAndFadeOut()
        {
            // The tweens are nested: the shake runs first, its completion starts the alpha fade
            // after fadeoutDelay, and the fade's completion hides the panel and notifies
            // listeners.
            Go.to(bossPanel.transform, shakeDuration,
                new GoTweenConfig().shake(shakeMagnitude, GoShakeType.Position, 1, false).onComplete(
                    (onComplete1) => { Go.to(_cg, fadeoutDuration,
                        new GoTweenConfig().floatProp("alpha", 0, false).setDelay(fadeoutDelay).onComplete(
                            (onComplete2) =>
                            {
                                bossPanel.SetActive(false);
                                onBossUIDisappear();
                            })); }));
        }
    }
}

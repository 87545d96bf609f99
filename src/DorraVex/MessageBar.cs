/*
 * Shows queued text messages one at a time in a fading bar, as a singleton. AddToQueue appends to
 * a first-in, first-out list and activates the bar. Update drives a four-state cycle: Next fades
 * the alpha up, and the end of that tween starts the display timer. UpdateShow fades the bar out
 * once the timer passes, and the end of the fade-out returns to None so the next message can
 * start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fancy;

namespace DorraVex {
    public class MessageBar : UnitySingleton<MessageBar> {
        [SerializeField] private GameObject _parent;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Text _text;
        [SerializeField] private float _appearTime = 0.4f;

        /// <summary>
        /// The parent is reactivated on every add, so a bar hidden while idle shows again as soon
        /// as a message arrives. The time argument is the seconds the text stays fully visible.
        /// </summary>
        public void AddToQueue (string text, float time = 1) {
            _parent.SetActive (true);
            Message message = new Message {
                text = text,
                time = time,
            };
            _list.Add (message);
        }

        /// <summary>
        /// Only None and Show do work here. Appear and Disappear are advanced by tween callbacks,
        /// so nothing happens in Update while a fade runs.
        /// </summary>
        private void Update () {
            if (_state == State_E.None) {
                if (_list.Count > 0) {
                    Next ();
                } else {
                    _parent.SetActive (false);
                }
            }
            if (_state == State_E.Show) {
                UpdateShow ();
            }
        }

        private void Next () {
            _state = State_E.Appear;
            _currentMsg = _list[0];
            _list.RemoveAt (0);
            _text.text = _currentMsg.text;
            _canvasGroup.alpha = 0;
            Go.to (_canvasGroup, _appearTime, new GoTweenConfig ().floatProp ("alpha", 1)
                .onComplete (onComplete => {
                    // The display time is counted from the end of the fade-in. With the default
                    // 0.4 s fades and a time of 1, a message stays up about 1.8 s in all.
                    _timer = Time.time + _currentMsg.time;
                    _state = State_E.Show;
                })
            );
        }

        /// <summary>
        /// Starts the fade-out only once, because the state leaves Show in the same step.
        /// </summary>
        private void UpdateShow () {
            if (_timer < Time.time) {
                _state = State_E.Disappear;
                Go.to (_canvasGroup, _appearTime, new GoTweenConfig ().floatProp ("alpha", 0)
                    .onComplete (onComplete => {
                        _state = State_E.None;
                    })
                );
            }
        }

        // 队列
        private List<Message> _list = new List<Message> ();
        private State_E _state;
        private float _timer;

        private Message _currentMsg;

        private class Message {
            public string text;
            public float time;

        }

        private enum State_E {
            None,
            Appear,
            Show,
            Disappear
        }
    } // end class
}

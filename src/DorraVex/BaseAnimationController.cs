/*
 * Base for panel show and hide animations. In activates the object, fires inStartAction and calls
 * OnInStart; Out fires outStartAction and calls OnOutStart. Subclasses animate in those hooks and
 * call OnInFinish or OnOutFinish when done. OnOutFinish deactivates the object, fires
 * outFinishAction and starts In on nextPanel's controller, chaining one panel's exit into the next
 * one's entry.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    public class BaseAnimationController : MonoBehaviour
    {
        public Action inStartAction;
        public Action inFinishAction;
        public Action outStartAction;
        public Action outFinishAction;

        [SerializeField] protected float _duration = 0.4f;
        [SerializeField] protected float _delay = 0.05f;
        [SerializeField] protected GoEaseType _easeType = GoEaseType.BackInOut;

        protected virtual void Awake()
        {
        }

        public virtual void In()
        {
            // The object is activated before the hook so the subclass always animates an active
            // object.
            gameObject.SetActive(true);
            if (inStartAction != null) inStartAction.Invoke();
            OnInStart();
        }

        public virtual void Out(GameObject nextPanel = null)
        {
            if (outStartAction != null) outStartAction.Invoke();
            OnOutStart(nextPanel);
        }

        protected virtual void OnInStart()
        {
        }

        protected void OnInFinish()
        {
            if (inFinishAction != null) inFinishAction.Invoke();
        }

        protected virtual void OnOutStart(GameObject nextPanel)
        {
        }

        protected void OnOutFinish(GameObject nextPanel)
        {
            gameObject.SetActive(false);
            if (outFinishAction != null) outFinishAction.Invoke();
            
            // A nextPanel without a BaseAnimationController is neither activated nor animated.
            if (nextPanel == null) return;
            var nextAnimation = nextPanel.GetComponent<BaseAnimationController>();
            if (nextAnimation != null)
            {
                nextAnimation.In();
            }
        }
    }
}

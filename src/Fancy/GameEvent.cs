using UnityEngine;
using UnityEngine.Events;

namespace Fancy
{
    /// <summary>
    /// Event asset shared by reference: Raise runs every listener the scene added to onRaised, so
    /// the raiser needs no reference to them.
    /// </summary>
    public class GameEvent : ScriptableObject
    {
        public UnityEvent onRaised = new UnityEvent();

        public void Raise()
        {
            onRaised.Invoke();
        }
    }
}

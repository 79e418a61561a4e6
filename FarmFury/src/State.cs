using System;

namespace FarmFury
{
    /// <summary>
    /// A abstract class, used to inherit the generic behaviour of a state.
    /// These are used to simplify the effect player input has on an object.
    /// </summary>
    /// <typeparam name="T">Type of enum used to define states, EntityStates.</typeparam>
    public abstract class State<T>
    {
        /// <summary>
        /// What happens once this state has become active
        /// </summary>
        public abstract void OnActive();
        /// <summary>
        /// What happens when this state has ended
        /// </summary>
        public abstract void OnEnd();
        /// <summary>
        /// What happens every tick this state is active
        /// </summary>
        /// <param name="delta">Elapsed game time since last update call.</param>
        /// <returns>State the player is in or should be changed to</returns>
        public abstract T Update(float delta);

        /// <summary>
        /// These hold the state's own identifier and the state Update should report next; leaving
        /// _nextState equal to _type keeps the state active.
        /// </summary>
        protected T _type = default(T);
        protected T _nextState = default(T);
    }
}

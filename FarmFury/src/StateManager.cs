/*
 * Holds states in a dictionary keyed by T and runs one per Update. The key in CurrentState is
 * looked up, and that state's Update gets the delta and returns the key to run next frame.
 */
using System.Collections.Generic;

namespace FarmFury
{
    public class StateManager<T>
    {
        #region Fields
        private Dictionary<T, State<T>> _states;
        private T _currentType;
        private State<T> _currentState;
        #endregion

        #region Properties
        public T CurrentState
        {
            get { return _currentType; }
            set { _currentType = value; }
        }
        public State<T> ActiveState
        {
            get { return _currentState; }
            set { _currentState = value; }
        }
        public Dictionary<T, State<T>> States
        {
            get { return _states; }
            set { _states = value; }
        }
        #endregion

        #region Methods

        public StateManager()
        {
            _states = new Dictionary<T, State<T>>();
            _currentType = default(T);
        }

        public void AddState(T key, State<T> toAdd)
        {
            // Dictionary.Add throws on a duplicate key. The first state added also becomes
            // ActiveState.
            _states.Add(key, toAdd);

            if (_currentState == null)
            {
                _currentState = toAdd;
            }
        }

        public State<T> GetState(T type)
        {
            return _states[type];
        }

        /// <summary>
        /// If the current key is missing, TryGetValue sets ActiveState to null, CurrentState stays
        /// unchanged and no state runs.
        /// </summary>
        public void Update(float delta)
        {
            //Update the current state
            if (_states.TryGetValue(_currentType, out _currentState))
            {
                _currentType = _currentState.Update(delta);
            }
        }
        #endregion
    }
}

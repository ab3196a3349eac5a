/*
 * Base for game states that each own a scene. The constructor starts loading that scene when it
 * isn't the current one, or calls Init at once when it is. Subclasses mark themselves ready in
 * Init, and StateManager drives them through the public wrappers below, which forward to the
 * abstract hooks only once ready.
 */
using UnityEngine;

namespace Assets.Code.statesystem
{
    public abstract class AState
    {
        protected STATE state;
        protected StateManager manager;
        /// <summary>
        /// Stays false until a subclass's Init sets it, so every lifecycle call made before then is
        /// dropped, not queued.
        /// </summary>
        protected bool isReady;

        public abstract void Init();

        public abstract void stateAwakeState();

        public abstract void stateStartState();

        public abstract void stateUpdateState();

        public abstract void stateLateUpdateState();

        public abstract void stateFixedUpdateState();

        public abstract void stateOnGUIState();

        public abstract void stateOnExitState();

        public abstract void OnLevelWasLoadedState();

        public AState(STATE state, StateManager state_manager, string scene)
        {
            isReady = false;
            this.state = state;
            manager = state_manager;
            // When a load is started here, Init is left for later; StateManager forwards the
            // scene-loaded callback to OnLevelWasLoadedState for that.
            if (Application.loadedLevelName != scene)
            {
                Application.LoadLevel(scene);
            }
            else
            {
                Init();
            }
        }

        public STATE GetState()
        {
            return state;
        }

        public void AwakeState()
        {
            if (isReady)
            {
                stateAwakeState();
            }
        }
        public void StartState()
        {
            if (isReady)
            {
                stateStartState();
            }
        }
        public void UpdateState()
        {
            if (isReady)
            {
                stateUpdateState();
            }
        }
        public void LateUpdateState()
        {
            if (isReady)
            {
                stateLateUpdateState();
            }
        }
        public void FixedUpdateState()
        {
            if (isReady)
            {
                stateFixedUpdateState();
            }
        }
        public void OnGUIState()
        {
            if (isReady)
            {
                stateOnGUIState();
            }
        }
        public void OnExitState()
        {
            if (isReady)
            {
                stateOnExitState();
            }
        }
    }
}

/*
 * Turns a STATE value into a new state object bound to the manager; each call builds a fresh
 * instance, and a value without a case yields null.
 */
using Assets.Code.statesystem;
using Assets.Code.statesystem.states;

namespace Assets.Code.statesystem
{
    public class StateMaster
    {
        private StateManager manager;

        public StateMaster(StateManager state_manager)
        {
            manager = state_manager;
        }

        public AState GetState(STATE state)
        {
            switch (state)
            {
                case STATE.GAME: return new GameState(manager);
                default: return null;
            }
        }
    }
}

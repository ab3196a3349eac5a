/*
 * State for the game scene whose start, update, physics and GUI callbacks pass straight to a
 * GameBuilder. The builder is made in Init, which runs from the base constructor when the scene is
 * already loaded, or from OnLevelWasLoadedState once the load completes.
 */
using UnityEngine;

namespace Assets.Code.statesystem.states
{
    public class GameState : AState
    {
        private const string scene_name = "GameScene";

        private GameBuilder game_builder;

        public GameState(StateManager manager) : base(STATE.GAME, manager, scene_name)
        {

        }

        public override void Init()
        {
            game_builder = new GameBuilder(manager);
            isReady = true;
        }

        public override void stateAwakeState()
        {

        }

        public override void stateStartState()
        {
            game_builder.start();
        }

        public override void stateUpdateState()
        {
            game_builder.update();
        }

        public override void stateLateUpdateState()
        {
            game_builder.lateUpdate();
        }

        public override void stateFixedUpdateState()
        {
            game_builder.fixedUpdate();
        }

        public override void stateOnGUIState()
        {
            game_builder.gui();
        }

        public override void stateOnExitState()
        {

        }

        /// <summary>
        /// Runs after every scene load while this state is active, so each load gets a fresh
        /// builder.
        /// </summary>
        public override void OnLevelWasLoadedState()
        {
            Init();
        }
    }

}

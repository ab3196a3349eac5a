/*
 * Keeps a single manager object alive across scene loads and forwards Unity's update, physics, GUI
 * and scene-loaded callbacks to whichever AState is active. States are created through
 * StateMaster, so Init must run before the first SwitchState, as Start does. A switch request made
 * while another switch is running is queued and replayed in order once that switch finishes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.statesystem
{
    public enum STATE { GAME }

    public class StateManager : MonoBehaviour
    {  
	    private static StateManager INSTANCE;

        private AState active_state;
        private StateMaster state_master;

        /// <summary>
        /// True only while SwitchState is inside a switch; a request that arrives then, from code
        /// the switch itself runs, goes to states_line.
        /// </summary>
        private bool manager_is_busy;

        private bool have_states_line;
        private List<STATE> states_line = new List<STATE>();

        private void Awake()
        {
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

		    // A second manager, for example one placed in a later scene, destroys itself so only
		    // the first survives; MetaData.awake below still runs for it.
		    if (INSTANCE == null) 
            {
			    INSTANCE = this;
			    DontDestroyOnLoad (gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }

            Assets.Code.game.core.MetaData.awake();
	    }

        private void Start()
        {
            Init();

            SwitchState(STATE.GAME);
        }

        private void Init()
        {
            state_master = new StateMaster(this);
        }

        

        private void Update()
        {
            if (active_state != null)
            {
                active_state.UpdateState();
            }
            else
            {

            }
        }

        /// <summary>
        /// Busy is cleared before calling SwitchState so the queued request is accepted; that call
        /// comes back here while entries remain, draining the queue front to back.
        /// </summary>
        private void GetNextFromLine()
        {
            STATE gotoState = states_line[0];
            states_line.RemoveAt(0);

            have_states_line = (states_line.Count > 0);
            manager_is_busy = false;
            SwitchState(gotoState);
        }

        private void LateUpdate()
        {
            if(active_state != null)
            {
                active_state.LateUpdateState();
            }
        }

        private void FixedUpdate()
        {
            if(active_state != null)
            {
                active_state.FixedUpdateState();
            }
        }

        private void OnGUI()
        {
            if (active_state != null)
            {
                active_state.OnGUIState();
            }
        }

        public void CloseApplication()
        {
            Application.Quit();
        }

        private void OnApplicationQuit()
        {
            Debug.Log("QUIT.");
        }

        public void SwitchState(STATE state)
        {
            Debug.Log("incoming state: " + state);

            if (!manager_is_busy)
            {
                manager_is_busy = true;

                // While a level is loading the request is dropped, not queued, though requests
                // already queued are still replayed below.
                if (!Application.isLoadingLevel)
                {
                    if (active_state != null && active_state.GetState() != state)
                    {
                        active_state.OnExitState();
                    }

                    // Asking for the state that is already active changes nothing: no exit call
                    // and no new instance.
                    if (active_state == null || active_state.GetState() != state)
                    {
                        active_state = state_master.GetState(state);
                        UnityEngine.Debug.Log("active_state: " + active_state.GetState());
                        active_state.StartState();
                    }
                }
                else
                {
                    Debug.Log("Can't set state to " + state + " because other level is loading...");
                }


                if (have_states_line)
                {
                    GetNextFromLine();
                }
                else
                {
                    manager_is_busy = false;
                }
                

                
            }
            else
            {
                Debug.Log("Can't set state to " + state + " because manager is busy...");
                states_line.Add(state);
                have_states_line = true;
            }
        }

        private void OnLevelWasLoaded(int level_id)
        {
            if (active_state != null)
            {
                Debug.Log("was loaded: " + Application.loadedLevelName);
                active_state.OnLevelWasLoadedState();
            }
        }
    }
}

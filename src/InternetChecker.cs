/*
 * Caches whether the device reports any network reachability, refreshing it from Update at most
 * once every CHECK_DELAY seconds of real time.
 */
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
    private const float CHECK_DELAY = 3f;
    private bool internet_available = false;
    /// <summary>
    /// Starting at -CHECK_DELAY makes the first Update check at once, since -3 + 3 = 0 is not above
    /// the real time.
    /// </summary>
    private float last_check_time = -CHECK_DELAY;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(last_check_time + CHECK_DELAY <= Time.realtimeSinceStartup)
        {
            try
            {
                internet_available = !(Application.internetReachability == NetworkReachability.NotReachable);
            }
            catch(System.Exception ex)
            {
                internet_available = false;
                Debug.LogError(ex.StackTrace);
            }
            last_check_time = Time.realtimeSinceStartup;

        }
	}

    public bool InternetAvailable
    {
        get
        {
            return internet_available;
        }
    }
}

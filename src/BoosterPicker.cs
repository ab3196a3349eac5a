/*
 * Reacts to the ball touching objects whose names start with "b_". It matches the exact name
 * against BoosterManager's keys and either registers a timed booster of DEFAULT_BOOSTER_LENGTH or
 * adds pencil currency to the score, then reports the pickup to BoosterManager. Names without the
 * prefix are ignored.
 */
using UnityEngine;

public class BoosterPicker : MonoBehaviour
{
    /// <summary>
    /// Each timed booster's amount is 20% of the matching ball value, negative for bounce, time and
    /// scale. For example, a gravity scale of 1 adds 0.2, and a local x scale of 0.5 adds -0.1.
    /// </summary>
    public const float DEFAULT_BOOSTER_LENGTH = 5f;
    public const float DEFAULT_BOOSTER_STRENGTH = 0.2f;
    private Ball ball;

    public void setBall(Ball ball)
    {
        this.ball = ball;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.StartsWith("b_")) //b_force, b_gravity, b_bounce, b_time, b_scale, b_pencil_<num>
        {
            string name = other.gameObject.name;
            if (name == BoosterManager.BOOSTER_KEY_FORCE)
            {
                BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.FORCE, DEFAULT_BOOSTER_LENGTH, ball.BASE_FORCE*DEFAULT_BOOSTER_STRENGTH);
            }
            else if (name == BoosterManager.BOOSTER_KEY_GRAVITY)
            {
                BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.GRAVITY, DEFAULT_BOOSTER_LENGTH, ball.rigidbody2D.gravityScale * DEFAULT_BOOSTER_STRENGTH);
                ball.updateGravity();
            }
            else if (name == BoosterManager.BOOSTER_KEY_BOUNCE)
            {
                BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.BOUNCE, DEFAULT_BOOSTER_LENGTH, -ball.PhysicsMaterial2d.bounciness * DEFAULT_BOOSTER_STRENGTH);
                ball.updateBounciness();
            }
            else if (name == BoosterManager.BOOSTER_KEY_TIME)
            {
                // The time amount is a plain -0.2; LevelManager.move multiplies scroll speed by
                // one plus the TIME total, so one such booster gives 0.8 times the speed.
                BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.TIME, DEFAULT_BOOSTER_LENGTH, -DEFAULT_BOOSTER_STRENGTH);
            }
            else if (name == BoosterManager.BOOSTER_KEY_SCALE)
            {
                BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.SCALE, DEFAULT_BOOSTER_LENGTH, -ball.gameObject.transform.localScale.x * DEFAULT_BOOSTER_STRENGTH);
                ball.updateScale();
            }
            else if (name == BoosterManager.BOOSTER_KEY_PENCIL_1)
            {
                ball.Score.game_currency += 1;
            }
            else if (name == BoosterManager.BOOSTER_KEY_PENCIL_2)
            {
                ball.Score.game_currency += 2;
            }
            else if (name == BoosterManager.BOOSTER_KEY_PENCIL_3)
            {
                ball.Score.game_currency += 3;
            }
            else
            {
                Debug.LogError("...picked up unknown booster: " + name);
            }

            // Runs for unknown b_ names too, after the error is logged.
            BoosterManager.getInstance().boosterPickedUp(other.gameObject);
        }
    }
    // Use this for initialization
    void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

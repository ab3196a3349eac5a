/// <summary>
/// Watermelon ball: passes force 2250, mass 2.25, gravity 3 and bounciness 0.6 to configureBall,
/// along with the scale divider and collider size shared by every ball.
/// </summary>
public class BallWatermelon : Ball {

    private float base_force = 2250f;
    private float default_mass = 2.25f;
    private float default_gravity = 3f;
    private float default_bounciness = 0.6f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallWatermelon() : base(BALLS.WATERMELON) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

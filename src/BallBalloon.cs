/// <summary>
/// Balloon ball: passes force 500, mass 0.5, gravity 1.25 and bounciness 0.8 to configureBall,
/// along with the scale divider and collider size shared by every ball.
/// </summary>
public class BallBalloon : Ball {

    private float base_force = 500f;
    private float default_mass = 0.5f;
    private float default_gravity = 1.25f;
    private float default_bounciness = 0.8f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallBalloon() : base(BALLS.BALLOON) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

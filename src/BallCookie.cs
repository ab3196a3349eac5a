/// <summary>
/// Cookie ball: passes force 1000, mass 1.25, gravity 2.25 and bounciness 0.45 to configureBall,
/// along with the scale divider and collider size shared by every ball.
/// </summary>
public class BallCookie : Ball {

    private float base_force = 1000f;
    private float default_mass = 1.25f;
    private float default_gravity = 2.25f;
    private float default_bounciness = 0.45f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallCookie() : base(BALLS.COOKIE) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

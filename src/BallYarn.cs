/// <summary>
/// Yarn ball: passes force 1500, mass 1.5, gravity 2.5 and bounciness 0.55 to configureBall, along
/// with the scale divider and collider size shared by every ball.
/// </summary>
public class BallYarn : Ball {

    private float base_force = 1500f;
    private float default_mass = 1.5f;
    private float default_gravity = 2.5f;
    private float default_bounciness = 0.55f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallYarn() : base(BALLS.YARN) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

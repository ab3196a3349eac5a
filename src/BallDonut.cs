/// <summary>
/// Donut ball: passes force 1250, mass 1.25, gravity 2.25 and bounciness 0.5 to configureBall,
/// along with the scale divider and collider size shared by every ball.
/// </summary>
public class BallDonut : Ball {

    private float base_force = 1250f;
    private float default_mass = 1.25f;
    private float default_gravity = 2.25f;
    private float default_bounciness = 0.5f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallDonut() : base(BALLS.DONUT) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

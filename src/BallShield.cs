/// <summary>
/// Shield ball: passes force 2500, mass 2.75, gravity 3.5 and bounciness 0.6 to configureBall,
/// along with the scale divider and collider size shared by every ball.
/// </summary>
public class BallShield : Ball {

    private float base_force = 2500f;
    private float default_mass = 2.75f;
    private float default_gravity = 3.5f;
    private float default_bounciness = 0.6f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallShield() : base(BALLS.SHIELD) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

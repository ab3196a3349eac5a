/// <summary>
/// Grass ball: passes force 1500, mass 1.75, gravity 2 and bounciness 0.3 to configureBall, along
/// with the scale divider and collider size shared by every ball.
/// </summary>
public class BallGrass : Ball {

    private float base_force = 1500f;
    private float default_mass = 1.75f;
    private float default_gravity = 2f;
    private float default_bounciness = 0.3f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallGrass() : base(BALLS.GRASS) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

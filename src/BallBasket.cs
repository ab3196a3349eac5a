/// <summary>
/// Basket ball: passes force 2500, mass 2, gravity 3 and bounciness 0.8 to configureBall, along
/// with the scale divider and collider size shared by every ball.
/// </summary>
public class BallBasket : Ball {

    private float base_force = 2500f;
    private float default_mass = 2f;
    private float default_gravity = 3f;
    private float default_bounciness = 0.8f;
    private float ball_scale_divider = 7.5f;
    private float colliders_sizes = 1.235f;

	public BallBasket() : base(BALLS.BASKET) {
        configureBall(base_force, default_mass, default_gravity, default_bounciness, ball_scale_divider, colliders_sizes);
	}
}

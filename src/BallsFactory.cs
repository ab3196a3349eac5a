/// <summary>
/// Builds the ball of each type on the scene's "ball" object.
/// </summary>
public class BallsFactory {

    /// <summary>
    /// Each call makes a new ball. A BALLS value with no case here returns null, which the caller
    /// must handle.
    /// </summary>
    public static Ball Build(BALLS type) {
        switch (type) {
            case BALLS.COOKIE:
                return new BallCookie();
            case BALLS.BALLOON:
                return new BallBalloon();
            case BALLS.SHIELD:
                return new BallShield();
            case BALLS.DONUT:
                return new BallDonut();
            case BALLS.WATERMELON:
                return new BallWatermelon();
            case BALLS.GRASS:
                return new BallGrass();
            case BALLS.BEACH:
                return new BallBeach();
            case BALLS.YARN:
                return new BallYarn();
            case BALLS.BASKET:
                return new BallBasket();
        }
        return null;
    }
}

namespace Assets.Code.game.core {
    /// <summary>
    /// Layout sizes are static fields. STEP, PLANK_WIDTH and STAGE_LENGTH are set by the static
    /// constructor, which awake() runs; the others stay zero until something assigns them, so
    /// layout code must run after that.
    /// </summary>
    public class GameMetaData {
        public const int PRICE_MULTIPLIER = 50;

        public const int GAME_CURRENCY_PER_VIDEO = 10;
        public const int GAME_CURRENCY_PER_INTERSTITIAL = 5;
        public const int GAME_CURRENCY_PER_BANNER = 0;
        public const int INTERSTITIAL_FREQUENCY = 2;

        // The size of the plank
        public static float PLANK_WIDTH;
        public static float PLANK_HEIGHT;

        // Bottom part of plank must consist of small bricks
        public static float PART_SIZE;

        // Size of the HOLE
        public static float HOLE_SIZE;

        public static float STEP;

        public static int STAGE_LENGTH;

        /// <summary>
        /// A row's two planks reach past the walls on either side of its hole, and the ball fits
        /// between rows one STEP apart.
        /// </summary>
        static GameMetaData() {
            STAGE_LENGTH = 10;
            PLANK_WIDTH = 2 * MetaData.GAME_BORDERS.x;
            STEP = MetaData.GAME_BORDERS.y / 3;
        }

        public static void awake() {}
    }
}

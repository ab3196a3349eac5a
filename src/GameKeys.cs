/// <summary>
/// Constant storage keys and a key prefix for currency, balls, game count and font sizes, plus the
/// leaderboard id.
/// </summary>
public class GameKeys {
    public const string GAME_CURRENCY_KEY = "g_curr";
    public const string BALL_PREFIX = "ball_";
    public const string PICKED_BALL = "curr_ball";
    public const string GAMES_COUNT_KEY = "g_count";
    public const string FONT_SIZES = "font_sizes_done";

    public const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
}

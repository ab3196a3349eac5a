/// <summary>
/// Constant ids for the seven achievements. AchievementsHelper uses each one both as the
/// Social.ReportProgress id and as the PlayerPrefs key of its unlocked flag.
/// </summary>
public class ACHIEVEMENTS {

    public const string GAMES = "ACHIEVEMENT_GAMES_ID_PLACEHOLDER";
    public const string SCORE = "ACHIEVEMENT_SCORE_ID_PLACEHOLDER";
    public const string PENCILS = "ACHIEVEMENT_PENCILS_ID_PLACEHOLDER";
    public const string SHARE = "ACHIEVEMENT_SHARE_ID_PLACEHOLDER";
    public const string BALLS_5 = "ACHIEVEMENT_BALLS_5_ID_PLACEHOLDER";
    public const string BALLS_7 = "ACHIEVEMENT_BALLS_7_ID_PLACEHOLDER";
    public const string BALLS_9 = "ACHIEVEMENT_BALLS_9_ID_PLACEHOLDER";

}

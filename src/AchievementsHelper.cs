/*
 * Tracks which achievements are already unlocked and reports newly earned ones through Unity's
 * Social API. The constructor reads each id's flag from PlayerPrefs, where 1 means unlocked.
 * checkUnlock first tests a game condition read through the GameBuilder, while unlockAchievement
 * reports without any test. Either one reports 100 percent progress. Only a successful report
 * callback saves the flag to PlayerPrefs and marks it in the dictionary, so after a failed report
 * the next call tries again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchievementsHelper {

    /// <summary>
    /// Unlocked flag per achievement id; both public methods ignore ids that are not keys here.
    /// </summary>
    private Dictionary<string, bool> achieves_condition;

    private GameBuilder game_builder;

    public AchievementsHelper(GameBuilder game_builder) {
        this.game_builder = game_builder;
        init();
    }

    private void init() {
        achieves_condition = new Dictionary<string, bool>();

        initAchievementCondition(ACHIEVEMENTS.GAMES);
        initAchievementCondition(ACHIEVEMENTS.SCORE);
        initAchievementCondition(ACHIEVEMENTS.PENCILS);
        initAchievementCondition(ACHIEVEMENTS.SHARE);
        initAchievementCondition(ACHIEVEMENTS.BALLS_5);
        initAchievementCondition(ACHIEVEMENTS.BALLS_7);
        initAchievementCondition(ACHIEVEMENTS.BALLS_9);
    }
    
    private void initAchievementCondition(string achievement_code) {
        // Dictionary.Add throws on a duplicate key, so each id can be registered only once.
        achieves_condition.Add(achievement_code, PlayerPrefs.GetInt(achievement_code, 0) == 1);
    }

    public void checkUnlock(string achievement_code) {
        // Only ids that are tracked and still locked reach the condition test, so unlocked ones
        // are never reported again.
        if (achieves_condition.ContainsKey(achievement_code) && !achieves_condition[achievement_code]) {
            check(achievement_code);
        }
    }

    private bool isGamesUnlocked() {
        return game_builder.GamesPlayed.getTotalGames() >= 100;
    }

    private bool isScoreUnlocked() {
        return game_builder.Ball.Score.TotalScore >= 800;
    }

    private bool isPencilsUnlocked() {
        return game_builder.Ball.Score.GameCurrency >= 20;
    }

    /// <summary>
    /// For example, BALLS_7 passes 7, so it unlocks once totalBallsUnlocked() returns 7 or more.
    /// </summary>
    private bool isBallsNumUnlocked(int num) {
        return game_builder.BallsSelector.totalBallsUnlocked() >= num;
    }

    private void check(string achievement_code) {
        bool condition = false;
        // SHARE has no case here, so its condition stays false; only unlockAchievement can report
        // it.
        switch (achievement_code) {
            case ACHIEVEMENTS.GAMES:
                condition = isGamesUnlocked();
                break;
            case ACHIEVEMENTS.SCORE:
                condition = isScoreUnlocked();
                break;
            case ACHIEVEMENTS.PENCILS:
                condition = isPencilsUnlocked();
                break;
            case ACHIEVEMENTS.BALLS_5:
                condition = isBallsNumUnlocked(5);
                break;
            case ACHIEVEMENTS.BALLS_7:
                condition = isBallsNumUnlocked(7);
                break;
            case ACHIEVEMENTS.BALLS_9:
                condition = isBallsNumUnlocked(9);
                break;
        }
        if (condition) {
            Social.ReportProgress(achievement_code, 100, success => {
                if (success) {
                    noteUnlock(achievement_code);
                }
            });
        }
    }

    public void unlockAchievement(string achievement_code) {
        if (achieves_condition.ContainsKey(achievement_code) && !achieves_condition[achievement_code]) {
            Social.ReportProgress(achievement_code, 100, success => {
                if (success) {
                    noteUnlock(achievement_code);
                }
            });
        }
    }

    private void noteUnlock(string achievement_code) {
        PlayerPrefs.SetInt(achievement_code, 1);
        PlayerPrefs.Save();
        // Remove followed by Add sets the flag to true; the key is present because only tracked
        // ids get reported.
        achieves_condition.Remove(achievement_code);
        achieves_condition.Add(achievement_code, true);
    }

}

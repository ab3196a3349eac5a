using Assets.Code.game.core;
using UnityEngine;

/// <summary>
/// Tracks depth, score, stars and the bonus multiplier from the ball's trigger contacts and its
/// height.
/// </summary>
public class Score : MonoBehaviour {

    public const int MAX_BONUS_MULTIPLIER = 5;
    private int physics_bug_fix_attempt;

    public int stage;
    public int level;
    public int total_score;
    public int bonus_stars;
    public int game_currency;
    public int bonus_multiplier;
    public float last_hit_time;
    public float last_hit_note;
    public int last_hit_level;
    public int level_hits;

    private SpriteRenderer spriteRenderer;
    private Ball ball;
    public float max_hit_frequency = 0.1f;

    /// <summary>
    /// The constructor resets counters but not stage and level, which have their own reset.
    /// </summary>
    public Score() {
        initBase();
    }

    public void setBall(Ball ball) {
        this.ball = ball;
    }

    public void resetStageAndLevel() {
        this.stage = 0;
        this.level = 0;
    }

    private void initBase() {
        this.total_score = 0;
        this.bonus_stars = 0;
        this.game_currency = 0;
        this.bonus_multiplier = 1;
        // A negative value marks no previous hit, so the first hit always passes the frequency
        // check.
        this.last_hit_time = -1;
        this.last_hit_note = -1;
        this.last_hit_level = -1;
        this.level_hits = 0;
    }

    public void restart() {
        initBase();
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.name == "plank") {
            int plank_level = PlankLevelHandler.getInstance().getPlankLevelInfo(other.gameObject.GetInstanceID());
            // Contacts closer together than max_hit_frequency are treated as repeat contacts
            // rather than new bounces.
            if (MetaData.GAME_TIME - last_hit_note >= max_hit_frequency) {
                last_hit_time = MetaData.GAME_TIME;
                // Landing on a new, deeper level starts its hit count at one.
                if (level > plank_level) {
                    last_hit_level = level;
                    level_hits = 1;
                } else if (level == plank_level) {
                    level_hits++; // hit the same plank multiple times
                    // A second hit on the same level costs one multiplier step and a third resets
                    // it to 1.
                    if (level_hits > 2) {
                        resetBonusMultiplier();
                    } else if (level_hits > 1) {
                        decreaseBonusMultiplier();
                    }
                }
                // Play sound at ball bounce (please care that has issues if hit several hits in a row)
                // So the ball now do not produce score if hits several planks at the same time
                float value = ball.rigidbody2D.velocity.magnitude / 15;
                // Speeds above fifteen units are played quietly rather than clipped to full
                // volume.
                if (value > 1) value = 0.1f;
                AudioHelper.getInstance().play(SOUND.BOUNCE, value);
                physics_bug_fix_attempt = 0; //reset physics attempts, now the physics looks correct
            }
            else if (level == plank_level) { //we hit the same plank twice or more (physics issue)
                physics_bug_fix_attempt ++;
                // Each repeat contact cuts speed by another 5%, reaching a full stop after twenty.
                float pba_multiplier = 1f - physics_bug_fix_attempt * 0.05f; //as we hitting multiple time - slow down bouncing
                if (pba_multiplier < 0f) {
                    pba_multiplier = 0f;
                }
                Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
                rb.velocity = rb.velocity * pba_multiplier;
                resetBonusMultiplier();
            }
            // Set on every plank contact, including repeats, so a rapid burst keeps counting as
            // repeats.
            this.last_hit_note = MetaData.GAME_TIME;
        }
    }

    // in order to find bug with score being grey - then reset score
    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.name == "plank") {
            // Resting on a plank of the level last entered drops the multiplier back to 1.
            if (level == last_hit_level) {
                resetBonusMultiplier();
            }
        }
    }

    private void increaseBonusMultiplier() {
        bonus_multiplier += 1;
        // The multiplier caps at MAX_BONUS_MULTIPLIER, but the timed boosters below are added on
        // every clean pass.
        if (bonus_multiplier > MAX_BONUS_MULTIPLIER) {
            bonus_multiplier = MAX_BONUS_MULTIPLIER;
        }
        BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.TIME, 1, -0.1f); //timer need to work, so fake timer speed up - real speed will be slow down coz of boosters calc
        BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.FORCE, 1, ball.BASE_FORCE * 0.1f);
        BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.GRAVITY, 1, ball.DEFAULT_GRAVITY * 0.05f);
        // Each change is pushed to the ball right away instead of waiting for its next refresh.
        ball.updateGravity();//forcly update gravity
        BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.BOUNCE, 1, -ball.DEFAULT_BOUNCINESS * 0.05f);
        ball.updateBounciness();//forcly update bounciness
        BoosterManager.getInstance().addTimedBooster(BOOSTER_TYPE.SCALE, 1, -ball.DEFAULT_SCALE * 0.05f);
        ball.updateScale();//forcly update scale
    }

    private void decreaseBonusMultiplier() {
        bonus_multiplier -= 1;
        if (bonus_multiplier < 1) {
            bonus_multiplier = 1;
        }
    }

    private void resetBonusMultiplier() {
        bonus_multiplier = 1;
    }

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        checkPosition();
    }

    // Stars are given for every passed level accurate to bonus multiplier:
    // Every next level gives x1 stars
    // The same amount of stars is added to total score
    // So for example bonus multiplier is x4 - we give 4 stars and add 4 to total score

    private void giveStars() {
        bonus_stars += bonus_multiplier;
        total_score += bonus_multiplier;
        ball.gameObject.GetComponent<ParticleSystem>().Emit(bonus_multiplier);
        AudioHelper.getInstance().play(SOUND.STARS, 0.2f * bonus_multiplier);
    }

    private void giveScore() {
        total_score += 1; //gives 1 score without any multiplier!!! Stars from ball is giving multiplier
    }

    // Give stars (not less than 1)
    // Star amount is depends on bonus multiplier
    // If we pass from previous position == give stars
    public void checkPosition() {
        // Depth in steps below the first step. With a step of 2, y = -6 gives -(-8/2) = level 4.
        int _level = (int) (-((gameObject.transform.position.y - GameMetaData.STEP)/GameMetaData.STEP));
        if (_level > level) {

            // stars are giving when _level is bigger than current level and the level was hit not more than once
            if (level_hits <= 1) {
                giveStars();
                increaseBonusMultiplier();
            } else {
                giveScore();
            }
            level = _level;
            level_hits = 0;
            // Stage is one-based and never goes down.
            int _stage = level / GameMetaData.STAGE_LENGTH + 1;
            if (_stage > stage) {
                stage = _stage;
            }
        }
    }

    public int Stage {
        get { return stage; }
    }

    public int Level {
        get { return level; }
    }

    public int TotalScore {
        get { return total_score; }
    }

    public int BonusStars {
        get { return bonus_stars; }
    }

    public int GameCurrency {
        get { return game_currency; }
    }

    public int BonusMultiplier {
        get { return bonus_multiplier; }
    }
}

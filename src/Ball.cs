/*
 * Sets up and drives the player ball. A concrete subclass passes a BALLS type to the constructor,
 * which binds to the scene object named "ball", puts it at the start point and hands itself to its
 * Score and BoosterPicker components. The subclass must then call configureBall, since every
 * DEFAULT_* value stays zero until then; configureBall stores the tuning, sizes the colliders,
 * picks the sprite and applies the defaults. Resets use only constant boosters, while the update
 * methods and checkControls use total boosters from BoosterManager.
 */
using Assets.Code.game.core;
using UnityEngine;

/// <summary>
/// Собственно главный герой.
/// </summary>
public abstract class Ball
{
    /// <summary>
    /// Регулировка чувствиительности акселерометра.
    /// </summary>
    public const float ACCELERATION_LIMIT = 0.275f;

    /// <summary>
    /// Стандартный материал для шайбы.
    /// </summary>
    private const string physicsMaterialPath = "PhysicsMaterials/BouncyBox";

    /// <summary>
    /// Тип шарика.
    /// </summary>
    public BALLS type;

    /// <summary>
    /// Базовая сила шарика.
    /// </summary>
    public float BASE_FORCE;

    /// <summary>
    /// Стандартная масса для шайбы.
    /// </summary>
    public float DEFAULT_MASS;

    /// <summary>
    /// Стандартная сила притяжения.
    /// </summary>
    public float DEFAULT_GRAVITY;

    /// <summary>
    /// Стандартная отскоч шарика.
    /// </summary>
    public float DEFAULT_BOUNCINESS;

    /// <summary>
    /// Делитель для стандартного размера шарика.
    /// </summary>
    public float BALL_SCALE_DIVIDER;

    /// <summary>
    /// Стандартный размер для шайбы.
    /// </summary>
    public float DEFAULT_SCALE;

    /// <summary>
    /// Игровой объект - шайба.
    /// </summary>
    private GameObject go;

    /// <summary>
    /// Компонент динамики шайбы.
    /// </summary>
    private Rigidbody2D rigidbody2d;

    /// <summary>
    /// Компонент коллайдера шайбы.
    /// </summary>
    private CircleCollider2D circleCollider2d;

    /// <summary>
    /// Компонент коллайдера шайбы-триггера.
    /// </summary>
    private CircleCollider2D circleCollider2d_trigger;

    /// <summary>
    /// Физический материал шайбы.
    /// </summary>
    private PhysicsMaterial2D physicsMaterial2d;

    /// <summary>
    /// Внешний вид шайбы.
    /// </summary>
    private SpriteRenderer renderer;

    /// <summary>
    /// Score component on the same object as the ball; restart and resetScore reset it in different
    /// ways.
    /// </summary>
    private Score score;

    /// <summary>
    /// Конструктор.
    /// </summary>
    protected Ball(BALLS type)
    {
        this.type = type;
        physicsMaterial2d = Resources.Load<PhysicsMaterial2D>(physicsMaterialPath);
        // Needs an active object named "ball" in the scene when the constructor runs; otherwise
        // GameObject.Find returns null and the next line throws.
        go = GameObject.Find("ball");
        go.transform.position = new Vector3(0, MetaData.GAME_BORDERS.y, 0);
        rigidbody2d = go.GetComponent<Rigidbody2D>();
        rigidbody2d.velocity = new Vector2(0, 0);

        // Colliders are sorted by isTrigger, so the object needs one trigger and one solid
        // CircleCollider2D; with more of either kind the last one listed wins, and a missing kind
        // leaves its field null so configureBall throws.
        CircleCollider2D[] colliders = go.GetComponents<CircleCollider2D>();
        foreach (CircleCollider2D collider in colliders)
        {
            if(collider.isTrigger)
            {
                circleCollider2d_trigger = collider;
            }
            else
            {
                circleCollider2d = collider;
            }
        }

        renderer = go.GetComponent<SpriteRenderer>();
        score = go.GetComponent<Score>();
        // Score and BoosterPicker receive this ball here, before configureBall has set any
        // DEFAULT_* value.
        score.setBall(this);
        go.GetComponent<BoosterPicker>().setBall(this);
    }

    /// <summary>
    /// Конфигурация шайбы.
    /// </summary>
    /// <param name="base_force"> базовая сила </param>
    /// <param name="default_mass"> стандартная масса для шайбы </param>
    /// <param name="default_gravity">стандартная сила притяжения</param>
    /// <param name="default_bounciness">стандартный отскок шайбы</param>
    /// <param name="ball_scale_divider">Делитель для стандартного размера шарика</param>
    /// <param name="colliders_sizes">Размер коллайдера</param>
    protected void configureBall(float base_force, 
                                 float default_mass, float default_gravity, float default_bounciness, 
                                 float ball_scale_divider, float colliders_sizes)
    {
        BASE_FORCE = base_force;
        DEFAULT_MASS = default_mass;
        DEFAULT_GRAVITY = default_gravity;
        DEFAULT_BOUNCINESS = default_bounciness;
        BALL_SCALE_DIVIDER = ball_scale_divider;
        // The default scale is the game width divided by the divider, so a larger divider makes a
        // smaller ball; for example, a width of 5 and a divider of 10 give 0.5.
        DEFAULT_SCALE = MetaData.GAME_BORDERS.x / BALL_SCALE_DIVIDER;

        rigidbody2d.mass = DEFAULT_MASS;
        circleCollider2d.radius = colliders_sizes;
        circleCollider2d_trigger.radius = colliders_sizes;
        renderer.sprite = BallsMaterialHandler.getInstance().get(type);

        // Runs last so scale, gravity and bounciness use the values just stored.
        resetToDefaultsBallParams();
    }

    /// <summary>
    /// Перезапуск шайбы.
    /// </summary>
    public void restart()
    {
        // Reactivates the object, stops it and moves it back to the start point before the
        // defaults are applied; score stage and level are reset here, but resetScore is a separate
        // call.
        gameObject.SetActive(true);
        rigidbody2d.velocity = new Vector2(0, 0);
        go.transform.position = new Vector3(0, MetaData.GAME_BORDERS.y, 0);
        resetToDefaultsBallParams();
        score.resetStageAndLevel();
    }

    public void resetScore()
    {
        score.restart();
    }

    /// <summary>
    /// Сброс параметров шарика по умолчанию.
    /// </summary>
    private void resetToDefaultsBallParams()
    {
        // Uses constant boosters only, unlike updateScale and updateGravity, which add the total
        // booster value.
        float scale = DEFAULT_SCALE + BoosterManager.getInstance().getConstantBooster(BOOSTER_TYPE.SCALE);
        go.transform.localScale = new Vector3(scale, scale, 0);
        rigidbody2d.gravityScale = DEFAULT_GRAVITY + BoosterManager.getInstance().getConstantBooster(BOOSTER_TYPE.GRAVITY);

        // Bounciness, unlike scale and gravity here, is taken with the total booster.
        updateBounciness();
        
        physicsMaterial2d = Resources.Load<PhysicsMaterial2D>(physicsMaterialPath);
        circleCollider2d.sharedMaterial = physicsMaterial2d;
        circleCollider2d_trigger.sharedMaterial = physicsMaterial2d;

        // ! весьма и весьма сомнительный способ сбросить физический материал
        circleCollider2d.enabled = false; circleCollider2d.enabled = true;
        circleCollider2d_trigger.enabled = false; circleCollider2d_trigger.enabled = true;
    }

    /// <summary>
    /// The only update method that catches an exception; it logs the message and leaves gravity
    /// unchanged.
    /// </summary>
    public void updateGravity()
    {
        try
        {
            float gravity = DEFAULT_GRAVITY + BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.GRAVITY);
            rigidbody2d.gravityScale = gravity;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void updateBounciness()
    {
        float bounciness = DEFAULT_BOUNCINESS + BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.BOUNCE);
        physicsMaterial2d.bounciness = bounciness;
    }

    /// <summary>
    /// Recomputes the scale from DEFAULT_SCALE plus the total SCALE booster; z scale is 0 as in
    /// resetToDefaultsBallParams.
    /// </summary>
    public void updateScale()
    {
        float scale = DEFAULT_SCALE + BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.SCALE);
        go.transform.localScale = new Vector3(scale, scale, 0);
    }

    /// <summary>
    /// Проверяет управление.
    /// </summary>
    public void checkControls()
    {
        // Force is computed once per call and shared by every input branch below, keyboard
        // included.
        float force = BASE_FORCE + BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.FORCE);

        if (ControlsHelper.getInstance().Type == CONTROL_TYPE.ACCELEROMETER)
        {
            // Tilt is divided by ACCELERATION_LIMIT and clamped to -1..1: an x of 0.1 gives about
            // 0.36 of full force, while 0.5 gives 1.82 and is cut to 1.
            float way = Input.acceleration.x / ACCELERATION_LIMIT;

            if (way > 1)
            {
                way = 1;
            }
            else if (way < -1)
            {
                way = -1;
            }

            rigidbody2D.AddForce(new Vector3(force * way * Time.deltaTime, 0, 0), ForceMode2D.Force);
        }
        else if (ControlsHelper.getInstance().Type == CONTROL_TYPE.TOUCH)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch is read; further fingers are ignored.
                Touch touch = Input.GetTouch(0);

                TouchPhase phase = touch.phase;
				if(touch.phase == TouchPhase.Began)
				{
                    // The lock is refreshed on a new touch before it is read on the next lines, so
                    // the starting frame already sees the new state.
                    ControlsHelper.getInstance().updateTouchLock();
				}
				if(!ControlsHelper.getInstance().TouchLock)
				{
					if (phase == TouchPhase.Began || phase == TouchPhase.Stationary || phase == TouchPhase.Moved)
					{
						// Screen.width / 2 is integer division; a touch at exactly the middle, or
						// anywhere left of it, pushes left.
						if (touch.position.x > Screen.width / 2)
						{
							rigidbody2D.AddForce(new Vector3(force * Time.deltaTime, 0, 0), ForceMode2D.Force);
						}
						else
						{
							rigidbody2D.AddForce(new Vector3(-force * Time.deltaTime, 0, 0), ForceMode2D.Force);
						}
					}
				}
            }
        }

        // Управление с клавиатуры при отладке.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            // Arrow keys work in every control mode, on top of tilt or touch; holding both keys
            // cancels out.
            rigidbody2D.AddForce(new Vector3(force * Time.deltaTime, 0, 0), ForceMode2D.Force);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            rigidbody2D.AddForce(new Vector3(-force * Time.deltaTime, 0, 0), ForceMode2D.Force);
        }
    }

    public GameObject gameObject
    {
        get
        {
            return go;
        }
    }

    public Rigidbody2D rigidbody2D
    {
        get
        {
            return rigidbody2d;
        }
    }

    public CircleCollider2D circleCollider2D
    {
        get
        {
            return circleCollider2d;
        }
    }

    public Score Score
    {
        get
        {
            return score;
        }
    }

    public PhysicsMaterial2D PhysicsMaterial2d
    {
        get
        {
            return physicsMaterial2d;
        }
    }

    public SpriteRenderer Renderer
    {
        get
        {
            return renderer;
        }
    }
}

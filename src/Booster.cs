using UnityEngine;

/// <summary>
/// Класс описывает бонус.
/// </summary>
public class Booster
{
    /// <summary>
    /// Тип.
    /// </summary>
    private BOOSTER_TYPE type;

    /// <summary>
    /// Постоянный?
    /// </summary>
    private bool isConstant;

    /// <summary>
    /// Время активации.
    /// </summary>
    private float startTime;

    /// <summary>
    /// Время, в течении которого действует.
    /// </summary>
    private float boosterLength;

    /// <summary>
    /// Величина бонуса.
    /// </summary>
    private float boost_value;

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="type">тип</param>
    /// <param name="isConstant">постоянный?</param>
    /// <param name="startTime">время активации</param>
    /// <param name="boosterLength">время, в течении которого действует</param>
    /// <param name="boost_value">Величина бонуса.</param>
    public Booster(BOOSTER_TYPE type, bool isConstant, float startTime, float boosterLength, float boost_value)
    {
        this.type = type;
        this.isConstant = isConstant;
        this.startTime = startTime;
        this.boosterLength = boosterLength;
		this.boost_value = boost_value;
    }

    public float BoosterLength
    {
        get
        {
            return boosterLength;
        }
        set
        {
            // The duration and value can be changed after creation, and the start time stays
            // fixed.
            boosterLength = value;
        }
    }

    public float Value
    {
        get
        {
            return boost_value;
        }
        set
        {
            boost_value = value;
        }
    }

    public BOOSTER_TYPE Type
    {
        get
        {
            return type;
        }
    }

    public bool IsConstant
    {
        get
        {
            return isConstant;
        }
    }

    public float StartTime
    {
        get
        {
            return startTime;
        }
    }
}

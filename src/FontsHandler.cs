using UnityEngine;
using System.Collections.Generic;

public enum FONT { }

/// <summary>
/// Хранилище шрифтов.
/// </summary>
public class FontsHandler
{
    /// <summary>
    /// Шрифты по типу.
    /// </summary>
    private Dictionary<FONT, Font> fonts;

    /// <summary>
    /// Приватный конструктор.
    /// </summary>
    private FontsHandler()
    {
        init();
    }

    /// <summary>
    /// Единственный экземпляр класса.
    /// </summary>
    private static FontsHandler instance = new FontsHandler();

    private void init()
    {
		// Nothing is ever added here, so get throws for every type unless fonts are filled
		// elsewhere.
		fonts = new Dictionary<FONT, Font>();
    }

    /// <summary>
    /// Возвращает единственный экземпляр класса.
    /// </summary>
    /// <returns></returns>
    public static FontsHandler getInstance()
    {
        return instance;
    }

    public Font get(FONT type)
    {
        // Throws KeyNotFoundException for an unknown type.
        return fonts[type];
    }
}

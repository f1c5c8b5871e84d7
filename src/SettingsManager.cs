/*
 * Loads the settings assets on demand and keeps them. Each property builds a path from the format
 * string, for example "Settings/Game", and loads the asset through Unity Resources the first time
 * it is read. VisualSettings holds colors, a trigger tile material and a text stamp, and is
 * reached through VisualSettings.I.
 */
using BeastBreaker;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

public class SettingsManager : SingletonManager<SettingsManager>
{
    public const string path = "Settings/{0}";
    private const string gamePath = "Game";
    private const string visualPath = "Visuals";
    private const string toolsPath = "Tools";

    private GameSettings _Game;
    private VisualSettings _Visuals;

    /// <summary>
    /// This lists three names, but only Game and Visuals have loading properties here.
    /// </summary>
    public static string[] AllSettings => new string[] { gamePath, visualPath, toolsPath };

    public GameSettings Game
    {
        get
        {
            if (_Game == null)
            {
                // If the asset is missing, Load returns null, so the load is tried again on every
                // access.
                _Game = UnityEngine.Resources.Load<GameSettings>(string.Format(path, gamePath));
            }
            return _Game;
        }
    }

    public VisualSettings Visuals
    {
        get
        {
            if (_Visuals == null)
            {
                _Visuals = UnityEngine.Resources.Load<VisualSettings>(string.Format(path, visualPath));
            }
            return _Visuals;
        }
    }
}

// Visual Settings
public class VisualSettings : ScriptableObject
{
    // Static shortcut
    public static VisualSettings I => SettingsManager.I.Visuals;

    [Header("Colors")]
    public Color varPositiveColor;
    public Color varNegativeColor;
    public Color hoverColor;

    [Header("Materials")]
    public Material triggerTileMaterial;

    [Header("Text Stamps")]
    public StampInfo genericStamp;
}

/// <summary>
/// Game-wide constants: layer and tag names, preference keys, limits and float maths values. Every
/// member is const, so values are compiled into the code that uses them.
/// </summary>
public static class Constants
{
    public const string LayerNameHorse = "Horse";
    /// <summary>
    /// Layer names must match the project's layers; PanelStore passes LayerNameUI to
    /// LayerMask.NameToLayer, which returns -1 for an unknown name.
    /// </summary>
    public const string LayerNameCameraLights = "Camera-Lights";
	public const string LayerNameScriptManagers = "ScriptManagers";
    public const string LayerNameUI = "UI";
    public const string LayerNameCoin = "Coin";
    public const string LayerName2DUI = "2DUI";

    public const string TagNameSpawnPointPlayer = "SpawnPoint - Player";
    public const string TagNameTargetDestination = "TargetDestination";

    public const string PrefsKey_HighScoreDistance = "HighScoreDistance";
    public const string PrefsKey_HighScorePassed = "HighScorePassed";
    public const string PrefsKey_HighScorePassedInitials = "HighScorePassedInitials";
    public const string PrefsKey_Coins = "Coins";
    public const string PrefsKey_PlayCount = "PlayCount";
    public const string PrefsKey_SelectedCharacter = "SelectedCharacter";

    public const int MaxAchievements = 30;

    public const int SafetyLoopCount = 32;

    public const int CullDistance = 100000;
	
	public const float SmallDelta = 0.0001f;

    /// <summary>
    /// This is the base-10 logarithm of 2, not the natural log, so dividing a log10 result by it
    /// gives a base-2 logarithm.
    /// </summary>
    public const float Log2 = 0.30103f;

    /// <summary>
    /// Pi and its fractions are rounded to float precision.
    /// </summary>
    public const float Pi = 3.1415927f;
    public const float HalfPi = 1.5707964f;
    public const float TwoPi = 6.2831855f;
    public const float DegreesInCircle = 360f;
    public const float HalfDegreesInCircle = 180f;
    public const float QuarterDegreesInCircle = 90f;
    public const float EighthDegreesInCircle = 45f;
}

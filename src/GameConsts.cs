public class GameConsts
{
    public const float MAX_VOLUME_GAMEPLAY_BG_SOUND = 1f;

    public const bool IS_ACTIVE_LOG = true;

    /// <summary>
    /// The player's sound effect setting.
    /// </summary>
    public static bool IS_TURN_ON_SOUND_EFFECT = true;

    /// <summary>
    /// Keeps level, exp and ruby in copies that are not serialized.
    /// </summary>
    public const bool IS_ANTI_CHEAT = true;
}

/// <summary>
/// Ids of texts in ConfigLocalization.
/// </summary>
public class LocalizationType
{
    public const int PushBody = 1;
}

/// <summary>
/// Enums for languages, config load results, transition effects, the Android permission result and
/// song cover sources.
/// </summary>
public enum GameLanguage
{
    /// <summary>
    /// Numbering starts at 1, so the following languages take 2 through 14, ending with portuguese
    /// at 14.
    /// </summary>
    english = 1,
    vietnamese,
    russian,
    japanese,
    spanish,
    german,
    french,
    italian,
    korean,
    chineseSimplified,
    chineseTraditional,
    indonesian,
    turkish,
    portuguese,
}

public enum LoadingConfigStatus
{
    Success,
    Failed,
}

public enum TransitionShowHideEffect
{
    Show,
    ShowImmediately,
    Hide,
    HideInMenu,
    HideImmediately,
}

/// <summary>
/// The native permission result, cast from its int.
/// </summary>
public enum AndroidPermissionStatus
{
    Granted = 0,
    Denied = -1,
}

public enum SongCoverModelType
{
    ConfigSong,
    LocalSong,
}

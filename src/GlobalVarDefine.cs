/// <summary>
/// PlayerPrefs keys. Those that take a chapter (and level) suffix end in an underscore, so
/// prefix + chapter + "_" + lv never matches another key.
/// </summary>
public class GlobalVarDefine
{
    public const string IS_SOUND_KEY = "IS_SOUND";
    public const string IS_MUSIC_KEY = "IS_MUSIC";
    public const string IS_SAVE_CHAPTER_KEY = "IS_SAVE_CHAPTER";
    public const string CHAPTER_CURRENT_PLAYING = "CHAPTER_CURRENT_PLAYING";
    public const string LV_CURRENT_PLAYING = "LV_CURRENT_PLAYING_";
    public const string LEVELS_IN_CHAPTER_KEY = "LEVELS_IN_CHAPTER_";
    public const string MAX_SECRET_KEY = "MAX_SECRET_";
    public const string PASSED_SECRET_KEY = "PASSED_SECRET_";
    public const string LEVEL_STATE_KEY = "LEVEL_STATE_";
    public const string MAX_CHAPTER_PLAYING = "MAX_CHAPTER_PLAYING";
    public const string MAX_LV_PLAYING = "MAX_LV_PLAYING";
}

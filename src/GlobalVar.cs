/// <summary>
/// Progress shared by the scripts at runtime; ChapterScript fills it from PlayerPrefs.
/// </summary>
public class GlobalVar
{
    public static Chapter[] chapters;
    // 0-based index of the chapter last played.
    public static int curChapterPlaying;
}

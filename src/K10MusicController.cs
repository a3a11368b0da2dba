/*
 * The music controller as MainMenuController calls it: no track is cached here, so there is nothing
 * to clear.
 */
public class K10MusicController
{
    public static void ClearExecutionCache()
    {
    }
}

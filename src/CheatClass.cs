/*
 * The switch of the developers' cheat keys, off in this build.
 */
public static class CheatClass
{
    private const bool K_CHEATS_ENABLED = false;

    public static bool IsOn
    {
        get { return K_CHEATS_ENABLED; }
    }
}

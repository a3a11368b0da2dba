/*
 * The switch of the developers' cheat keys. It is off in this build, so every cheat the code tests
 * for stays closed.
 */
public static class CheatClass
{
    private const bool K_CHEATS_ENABLED = false;

    public static bool IsOn
    {
        get { return K_CHEATS_ENABLED; }
    }
}

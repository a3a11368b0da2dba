/*
 * The hat tutorial: needed while the player owns hats but has never put one on a viking. Its
 * message shows at most once until ResetShowedPopup.
 */
using System;

public static class HatTutorial
{
    private const string K_TIP = "HAT_TUTORIAL";
    private const string K_MESSAGE = "HAT_TUTORIAL";
    private const string K_TITLE = "HAT_TUTORIAL_TITLE";

    private static bool s_showedPopup;

    public static bool NeedTutorial
    {
        get
        {
            IGuiTips tips = PartyManager.Party.Progression.Tips;
            if (tips.Tip(K_TIP))
            {
                return false;
            }

            bool ownsHat = false;
            foreach (Hat hat in HatManager.All)
            {
                ownsHat = true;
                if (hat.Onwner != Guid.Empty)
                {
                    tips.NotifyLearn(K_TIP);
                    return false;
                }
            }
            return ownsHat;
        }
    }

    public static bool NeedTutorialInitialPopup
    {
        get { return !s_showedPopup && NeedTutorial; }
    }

    public static void ShowTutorial()
    {
        s_showedPopup = true;
        DialogService.Message(K_MESSAGE, K_TITLE);
    }

    public static void ResetShowedPopup()
    {
        s_showedPopup = false;
    }
}

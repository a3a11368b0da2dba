using UnityEngine;
using UnityEngine.Assertions;

public class DemoScreenController : MonoBehaviour
{
    public static bool _quitAfter = false;
	#region Public interface

    /// <summary>
	/// Tells if something has been detected that indicates the device can't support movement handling.
	/// </summary>
    public static bool NeedToShow
    {
        get
        {
            return false;
        }
    }

    /// <summary>
	/// Goes back to the main menu, as user has been notified but decided not to proceed.
	/// </summary>
    public void Back()
    {
        if (_quitAfter)
        {
            Application.Quit();
        }
        else
        {
            MenuStateMachine menus = Singleton<MenuStateMachine>.Instance;
            if (menus == null)
            {
                return;
            }
            menus.GoToMainMenu();
        }
    }

    /// <summary>
	/// Opens the url to the game's store page in GOG, so user can purchase it in the platform he is used to.
	/// </summary>
    public void BuyNow()
    {
        Application.OpenURL("https://www.gog.com/game/star_vikings");
    }

	#endregion
}

/*
 * Main menu: plays the menu music on Start, bracketed by clearing K10MusicController's execution
 * cache. It opens the world map through the menu state machine and asks for confirmation before
 * quitting.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    private IntroloopAudio _musicIL;

    private void Start()
    {
        K10MusicController.ClearExecutionCache();
        IntroLoopPlayManager.Play( _musicIL );
        K10MusicController.ClearExecutionCache();
    }

    public void StartGame()
    {
        // If the save data fails its consistency check, a message is shown first and the world map
        // opens once the message completes.
        bool dataOk = PartyManager.CheckDataConsistency();
        if (dataOk)
        {
            GoToWorldMap();
        }
        else
        {
            IDelayedFuture future = DialogService.Message("SaveCorruptDialog");
            future.OnCompletion = GoToWorldMap;
        }

    }

    void GoToWorldMap()
    {
        Singleton<MenuStateMachine>.Instance.SetScreen(MenuStateMachine.EMenuScreen.WorldMap);
    }

    public void Quit()
    {
        TwoStageFutureWithPermission<bool> future = DialogService.Confirmation( "QuitApplicationConfirmation" );
        future.OnCompletion = QuitConfirm;
    }

    /// <summary>
    /// The application quits only when the dialog returns true.
    /// </summary>
    private void QuitConfirm( bool confirm )
    {
        if( confirm )
        {
            Application.Quit();
        }
    }
}

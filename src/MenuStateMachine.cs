/*
 * Drives the menu scene by keeping one screen prefab instance alive at a time and swapping it as
 * the player moves between the main menu, world map, ship and demo screens. Each switch goes
 * through ChangeScreen, which drops the quest updater request, clears the pending-transition flag,
 * destroys the old instance and creates the new one. The chosen screen is also written to a static
 * field, so when the Menu scene loads again Awake reopens the last screen. ShowDemoScreen relies
 * on this to land on the demo screen after a reload. Delayed transitions are queued with Invoke by
 * method name, and a flag makes repeated presses queue only one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class MenuStateMachine : MonoBehaviour
{
    IWorldProgression Progression { get { return PartyManager.Party.Progression; } }
    /// <summary>
    /// Set while a one-second Invoke is pending. ChangeScreen and GoToGame clear it so the next
    /// press can queue again.
    /// </summary>
    bool _invokingTransition = false;

    [SerializeField]
    GameObject _menu;

    [SerializeField]
    GameObject _worldMap;

    [SerializeField]
    GameObject _ship;
    
    [SerializeField]
    GameObject _demoScreen;

    public enum EMenuScreen
    {
        MainMenu,
        WorldMap,
        Ship,
        Demo
    }

    static private bool _demo = false;
    /// <summary>
    /// Static, so it outlives this component and the scene. Awake reads it to restore the screen
    /// shown before the last scene load.
    /// </summary>
    static EMenuScreen _lastState = EMenuScreen.MainMenu;
    /// <summary>
    /// Null until the first SetScreen, so the first call from Awake always builds a screen, even
    /// when _lastState is MainMenu.
    /// </summary>
    EMenuScreen? _currentState = null;

    GameObject m_currentScreen = null;

	void Awake ()
    {
        HatTutorial.ResetShowedPopup();
        NotificationSystemCanvas.Request();
        QuestUpdater.Request();
        SnapshotController.Request(SnapshotController.ESnapshot.Menu);
        
        SetScreen(_lastState);
    }

    public static void ShowDemoScreen()
    {
        // Written before the scene load, so the next MenuStateMachine's Awake reads Demo and opens
        // the demo screen.
        _lastState = EMenuScreen.Demo;

        LoadingScreenManager.LoadScene("Menu");
    }

    public void ShowDemoScreenAndQuit()
    {
        // The static flag is set before the demo screen is instantiated.
        DemoScreenController._quitAfter = true;
        SetScreen(EMenuScreen.Demo);
    }

    void Start ()
    {
        DataGathering.Init();
        QuestSystem.SaveState();
    }

	public void SetScreen (EMenuScreen screen)
    {                
        // A request for the screen already shown is ignored, so a repeated press does not destroy
        // and recreate the current instance.
        if (_currentState == screen)
            return;

        _currentState = _lastState = screen;

        switch (screen)
        {
            case EMenuScreen.MainMenu:
                ChangeScreen(_menu);
                break;
            case EMenuScreen.Ship:
                ChangeScreen(_ship);
                break;
            case EMenuScreen.WorldMap:
                ChangeScreen(_worldMap);
                // ChangeScreen has just unrequested the quest updater, so the world map asks for
                // it again after the switch.
                QuestUpdater.Request(this);
                break;
            case EMenuScreen.Demo:
                ChangeScreen(_demoScreen);
                break;
        }
    }

    IEnumerator Delayed (float delaySeconds, Action act)
    {
        yield return new WaitForSeconds(delaySeconds);
        act();
    }

    void DestroyScreen (GameObject go)
    {
        if (go != null)
            GameObject.Destroy(go);
    }

    void InstantiateScreen (GameObject go)
    {
        m_currentScreen = (GameObject) Instantiate(go, transform.position, Quaternion.identity);
        // Buttons in the new screen that have no target are pointed at this GameObject, so their
        // messages reach this component's public methods such as GoToShip.
        foreach (var uibuttonMessage in m_currentScreen.GetComponentsInChildren<UIButtonMessage>())
        {
            if ( uibuttonMessage.target == null )
                uibuttonMessage.target = gameObject;
        }
    }

    void ChangeScreen (GameObject go)
    {
        QuestUpdater.Unrequest(this);
        _invokingTransition = false;
        DestroyScreen(m_currentScreen);
        InstantiateScreen(go);
    }

    public void GoToMainMenu ()
    {
        HatTutorial.ResetShowedPopup();
        // Unlike SetScreen, this method and GoToShip skip the same-state check, so the screen is
        // rebuilt even when it is already shown.
        _currentState = _lastState = EMenuScreen.MainMenu;
        ChangeScreen(_menu);
    }

    public void GoToShip ()
    {
        _currentState = _lastState = EMenuScreen.Ship;
        ChangeScreen(_ship);
    }

    void TryToGoToPlayOptions ()
    {
        RealyGoToPlayOptions();
    }

    public void DelayedGoToPlayOptions()
    {
        if (!_invokingTransition)
        {
            _invokingTransition = true;
            // Invoke finds the method by its name string, so this string must keep matching
            // RealyGoToPlayOptions.
            Invoke("RealyGoToPlayOptions", 1);
        }
    }

    public void RealyGoToPlayOptions()
    {
        _currentState = _lastState = EMenuScreen.WorldMap;
        ChangeScreen(_worldMap);
        QuestUpdater.Request(this);
    }

    void DelayedGoToTheGame()
    {
        if (!_invokingTransition)
        {
            _invokingTransition = true;
            Invoke("GoToGame", 1);
        }
    }

    public void GoToGame ()
    {
        _invokingTransition = false;
        // The level chosen in the level manager decides whether a cutscene plays first.
        IWorldLevel level = LevelManager.RequestChosen();
        IntroLoopPlayManager.Stop();

        // If the level has a start cutscene, it is presented with the Main scene name. Otherwise
        // the Main scene is loaded directly.
        if (level.Level.StartCutscene != null)
        {
            level.Level.StartCutscene.Present("Main");
            Debug.Log("Showing StartCutscene " + level.Level.StartCutscene.name);
        }
        else
        {
            LoadingScreenManager.LoadScene("Main");
        }
    }
    
    void OnDestroy()
    {
        // Matches the Request calls made when the world map was shown.
        QuestUpdater.Unrequest(this);
    }
}

/*
 * Keeps global game state in static fields: the full-version flag, the current GameState, and a
 * back-button handler for each state. Awake keeps the first instance alive across scene loads,
 * sets a frame-rate target and reads the full-version flag from PlayerPrefs unless FakeFull forces
 * it on. Update calls the handler for the current state when Escape, the Android back key, is
 * pressed, so screens must call both SetState and SetupBackButton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameConfig : MonoBehaviour
{
	public static bool FakeFull = false;

	public static Dictionary<GameState, UnityAction> backActions = new Dictionary<GameState, UnityAction>();
    public static bool IsFullVersion;
    public static GameState state;
    public static bool isExist = false;

    public void Awake()
	{
        // Destroy is deferred, so a duplicate still runs the rest of Awake before it is removed.
        if (isExist)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            isExist = true;
        }


        DebugEnabler.Initialize();

		if (Application.isMobilePlatform)
		{
			Application.targetFrameRate = 60;
		}
		else
		{
			Application.targetFrameRate = 100;
		}

        Fabric.Crashlytics.Crashlytics.Log("FPS: "+ Application.targetFrameRate);

        if(FakeFull)
        {
            IsFullVersion = true;
        }
        else
        {
            IsFullVersion = (PlayerPrefs.GetInt("Full", 0) == 1);
        }
    }

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(backActions.ContainsKey(state))
            {
                backActions[state]();
            }
        }
    }

    /// <summary>
    /// Saves the flag, then reloads the current scene so its contents reflect the full version; id
    /// is only logged.
    /// </summary>
    public static void UnlockFullVersion(string id) {

        PlayerPrefs.SetInt("Full", 1);
        IsFullVersion = true;

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        MessageHandler.SwitchFireBaseTopic(IsFullVersion);

        Fabric.Crashlytics.Crashlytics.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", id));

        PlayerPrefs.Save();
    }

     public static void ForgotAboutFullVersion() {

        Fabric.Crashlytics.Crashlytics.Log("Removing Full Version");
        PlayerPrefs.SetInt("Full", 0);
        IsFullVersion = false;
        MessageHandler.SwitchFireBaseTopic(IsFullVersion);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        PlayerPrefs.Save();
    }

    public static void SetState(GameState newState)
    {
        state = newState;
    }
    
    /// <summary>
    /// Registering the same state again replaces the earlier handler, so each state has at most
    /// one.
    /// </summary>
    public static void SetupBackButton(GameState state, UnityAction action)
    {
        Debug.Log("Back action registred to State: " + state);
        if (!backActions.ContainsKey(state))
        {
            backActions.Add(state, action);
        }
        else
        {
            backActions[state] = action;
        }
    }

    public static void BlockScreenOff()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}

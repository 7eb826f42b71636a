/*
 * Prepares the menu scene and hands the chosen mode to the game scene. Awake registers the first
 * instance as the static Inst and collects the sound, settings and screen scripts. It then leaves
 * the loading, credits, options and store screens inactive and the main menu active before playing
 * the menu's intro animation. If a "_HUDManager" or "_InitManager" object is found, it starts the
 * loading screen's stopLoading coroutine, sets showLoading and destroys those objects. LoadGame
 * keeps this object alive across the load of the "Game" scene, so GameSet and the script
 * references stay readable there.
 */
using UnityEngine;

public class ShellManager : MonoBehaviour
{
    //REFERENCE TO PLAY SAVE/SETTINGS OBJECT
    private GameObject SaveSettingsObj;

    //DETERMINE WHICH GAME TO PLAY
    public GameManager.GameType GameSet;

    //REFERENCE OBJECTS
    public GameObject SoundManagerObj;
    public GameObject LoadingScreenObj;
    public GameObject MainMenuScreenObj;
    public GameObject StoreScreenObj;
    public GameObject OptionsScreenObj;
    public GameObject CreditsScreenObj;

    //SCRIPT REFERENCES
    [HideInInspector] public SoundManager SoundScript;
    [HideInInspector] public Save_Settings SettingsScript;
    [HideInInspector] public UI_LoadingScreen LoadingScript;
    [HideInInspector] public UI_Options OptionsScript;
    [HideInInspector] public Shell_MainMenu MainMenuScript;

    //NOTIFY SHELL THAT WE NEED TO STOP LOADING SCREEN
    [HideInInspector] public bool showLoading;

    //IMPLEMENT SINGLETON
    private static ShellManager _instance = null;
    public static ShellManager Inst
    {
        get
        {
            return _instance;
        }
    }

    // AWAKE
    private void Awake()
    {
        //IMPLEMENT SINGLETON
        if (_instance != null)
        {
            // A later instance leaves Awake here with none of its references set and is not
            // destroyed; Inst keeps returning the first one.
            return;
        }
        _instance = this;

        //RETRIEVE REFERENCE TO SAVE/SETTINGS OBJECTS
        SaveSettingsObj = gameObject;
        SoundScript = SoundManagerObj.GetComponent<SoundManager>();
        // SaveSettingsObj is this same object, so Save_Settings must sit beside ShellManager or
        // SettingsScript stays null.
        SettingsScript = SaveSettingsObj.GetComponent<Save_Settings>();

        //RETRIEVE REFERENCE TO SCREEN SCRIPTS
        LoadingScript = LoadingScreenObj.GetComponent<UI_LoadingScreen>();
        OptionsScript = OptionsScreenObj.GetComponent<UI_Options>();
        MainMenuScript = MainMenuScreenObj.GetComponent<Shell_MainMenu>();

        //TURN OFF ALL THE SCREENS FOR OPTIMAL PERFORMANCE
        if (LoadingScreenObj.activeSelf)
        {
            LoadingScreenObj.SetActive(false);
        }
        
        if (CreditsScreenObj.activeSelf)
        {
            CreditsScreenObj.SetActive(false);
        }
        
        if (OptionsScreenObj.activeSelf)
        {
            OptionsScreenObj.SetActive(false);
        }

        // The store screen is switched on if needed and then off, so it ends inactive after having
        // been active at least once.
        if (!StoreScreenObj.activeSelf)
        {
            StoreScreenObj.SetActive(true);
        }
        StoreScreenObj.SetActive(false);

        if (!MainMenuScreenObj.activeSelf)
        {
            MainMenuScreenObj.SetActive(true);
        }


        if (GameObject.Find("_HUDManager") != null || GameObject.Find("_InitManager") != null)
        {
            StartCoroutine(LoadingScript.stopLoading());
            showLoading = true;

            if (GameObject.Find("_HUDManager") != null)
            {
                Destroy(GameObject.Find("_HUDManager"));
            }

            if (GameObject.Find("_InitManager") != null)
            {
                Destroy(GameObject.Find("_InitManager"));
            }
        }

        MainMenuScreenObj.animation.Play("MainMenu_Intro");

    }

    public void LoadGame()
    {
        //PERSIST SHELL MANAGER INTO GAME MANAGER
        DontDestroyOnLoad(gameObject);

        //LANCH GAME SCENE
        Application.LoadLevel("Game");
    }

}

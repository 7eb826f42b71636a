/*
 * Runs the main menu: mode selection, clearing saved progress per mode, and the animated hand-offs
 * to the store and credits screens. Start finds the ShellManager and the store panel's
 * Shell_Store, hides the clear dialogs, and sets the clear and store buttons from saved keys and
 * the store connection. Mode and clear buttons write ShellManager.GameSet first, because loading
 * and Save_Settings.ResetGame act on whichever mode it holds. Screen changes play a menu
 * animation, poll until it stops, then activate the next screen.
 */
using UnityEngine;
using System.Collections;

public class Shell_MainMenu : MonoBehaviour
{
    public GameObject ShellManagerObj;

    public GameObject OptionsBtnObj;
    public GameObject StoreBtnObj;
    public GameObject StorePanel;

    public GameObject[] MenuButtons;
    public GameObject[] MenuButtonIcons;
    public GameObject[] ClearButtons;
    public GameObject[] ClearDialogs;

    [HideInInspector] public ShellManager SMScript;
    /// <summary>
    /// One-shot flag read at the end of showMainMenu: when true, the store opens after the intro
    /// animation and the flag is cleared.
    /// </summary>
    [HideInInspector] public bool doShowStore;

    private Shell_Store ShellStore;

    // START
    void Start()
    {
        //RETRIEVE REFERENCE TO LOADING MANAGER
        SMScript = ShellManagerObj.GetComponent<ShellManager>();

        ShellStore = StorePanel.GetComponent<Shell_Store>();

        //ENSURE THAT CLEAR DIALOGS ARE OFF
        foreach (GameObject dialog in ClearDialogs)
        {
            if (dialog.activeSelf)
            {
                dialog.SetActive(false);
            }
        }

        //CHECK WHICH MODES HAVE BEEN PLAYED AND DO NOT HIDE BUTTON IF VALUES EXIST
        checkClearStatus();


        checkStoreState();
    }

    /// <summary>
    /// The store button reflects the connection state only when Start runs; it is not rechecked
    /// later.
    /// </summary>
    private void checkStoreState()
    {
        StoreBtnObj.SetActive(GameService.Inst.GameServiceManager.Store.Connected);
    }

    /// <summary>
    /// Index 0 is Timed, 1 Survival and 2 Zen here and in every array below, so all four arrays
    /// need at least three entries in that order. For example, once a Zen game saves
    /// Zen_PlayerLevel, ClearButtons[2] turns on.
    /// </summary>
    public void checkClearStatus()
    {
        if (PlayerPrefs.HasKey("Tim_PlayerLevel"))
        {
            ClearButtons[0].SetActive(true);
        }
        else
        {
            ClearButtons[0].SetActive(false);
        }

        if (PlayerPrefs.HasKey("Sur_PlayerLevel"))
        {
            ClearButtons[1].SetActive(true);
        }
        else
        {
            ClearButtons[1].SetActive(false);
        }
        if (PlayerPrefs.HasKey("Zen_PlayerLevel"))
        {
            ClearButtons[2].SetActive(true);
        }
        else
        {
            ClearButtons[2].SetActive(false);
        }
    }

    // BUTTONS : SET GAME MODE AND LOAD THE GAME
    public void btnSetSurvival()
    {
        SMScript.GameSet = GameManager.GameType.Survival;
        StartCoroutine(SMScript.LoadingScript.startLoading());
    }

    public void btnSetTimed()
    {
        SMScript.GameSet = GameManager.GameType.Timed;
        StartCoroutine(SMScript.LoadingScript.startLoading());
    }

    public void btnSetZen()
    {
        SMScript.GameSet = GameManager.GameType.Zen;
        StartCoroutine(SMScript.LoadingScript.startLoading());
    }

    // BUTTONS : SHOW CLEAR DIALOGS
    public void btnClearTim()
    {
        // GameSet must be set before the dialog opens, since btnConfirmClear deletes the keys of
        // whatever mode GameSet names.
        SMScript.GameSet = GameManager.GameType.Timed;
        StartCoroutine(showClearTim());
    }

    public void btnClearSur()
    {
        SMScript.GameSet = GameManager.GameType.Survival;
        StartCoroutine(showClearSur());
    }

    public void btnClearZen()
    {
        SMScript.GameSet = GameManager.GameType.Zen;
        StartCoroutine(showClearZen());
    }

    //SHOW CLEAR DIALOGS
    public IEnumerator showClearTim()
    {
        // Opening the dialog disables the matching menu button's collider and hides its icon; the
        // loop only waits for the dialog to be switched off, and btnCancelClear or btnConfirmClear
        // restores the button.
        ClearDialogs[0].SetActive(true);
        MenuButtons[0].collider.enabled = false;
        MenuButtonIcons[0].SetActive(false);

        while (ClearDialogs[0].activeSelf)
        {
            yield return new WaitForSeconds(0.01f);
        }
    }

    public IEnumerator showClearSur()
    {
        ClearDialogs[1].SetActive(true);
        MenuButtons[1].collider.enabled = false;
        MenuButtonIcons[1].SetActive(false);

        while (ClearDialogs[1].activeSelf)
        {
            yield return new WaitForSeconds(0.01f);
        }
    }

    public IEnumerator showClearZen()
    {
        ClearDialogs[2].SetActive(true);
        MenuButtons[2].collider.enabled = false;
        MenuButtonIcons[2].SetActive(false);

        while (ClearDialogs[2].activeSelf)
        {
            yield return new WaitForSeconds(0.01f);
        }
    }

    //BUTTONS : CANCEL CLEAR
    public void btnCancelClear()
    {
        //TURN ON COLLIDERS
        MenuButtons[0].collider.enabled = true;
        MenuButtons[1].collider.enabled = true;
        MenuButtons[2].collider.enabled = true;
        //SHOW ARROWS
        MenuButtonIcons[0].SetActive(true);
        MenuButtonIcons[1].SetActive(true);
        MenuButtonIcons[2].SetActive(true);
        //CLOSE ALL DIALOGS
        ClearDialogs[0].SetActive(false);
        ClearDialogs[1].SetActive(false);
        ClearDialogs[2].SetActive(false);
    }

    // BUTTONS : CONFIRM CLEAR
    public void btnConfirmClear()
    {
        // ResetGame removes only the level and score keys of the current GameSet, so the final
        // checkClearStatus hides that mode's clear button while the others keep their state.
        SMScript.SettingsScript.ResetGame();

        //CLOSE ALL DIALOGS
        ClearDialogs[0].SetActive(false);
        ClearDialogs[1].SetActive(false);
        ClearDialogs[2].SetActive(false);

        //SHOW ARROWS
        MenuButtonIcons[0].SetActive(true);
        MenuButtonIcons[1].SetActive(true);
        MenuButtonIcons[2].SetActive(true);

        //TURN ON COLLIDERS
        MenuButtons[0].collider.enabled = true;
        MenuButtons[1].collider.enabled = true;
        MenuButtons[2].collider.enabled = true;

        //CHECK CLEAR STATUS TO HIDE UNECESSARY BUTTONS
        checkClearStatus();
    }

    //SHOW MAIN MENU
    //CALLED FROM PURCHASE AND AD SCREENS
    public void ShowMainMenu()
    {
        StartCoroutine("showMainMenu");
    }

    private IEnumerator showMainMenu()
    {
        gameObject.animation.Play("MainMenu_Intro");
        // Polls every 0.01 seconds until the intro clip stops, so the store can only open once the
        // menu is in place.
        while (gameObject.animation.IsPlaying("MainMenu_Intro"))
        {
            yield return new WaitForSeconds(0.01f);
        }

        if (doShowStore)
        {
            BtnShowStore();
            doShowStore = false;
        }
    }

    // BUTTON : SHOW OPTIONS SCREEN
    public void btnOptions()
    {
        StartCoroutine("showOptions");
    }

    public IEnumerator showOptions()
    {
        gameObject.animation.Play("MainMenu_Outtro");
        while (gameObject.animation.IsPlaying("MainMenu_Outtro"))
        {
            yield return new WaitForSeconds(0.01f);
        }

        SMScript.OptionsScreenObj.SetActive(true);
        SMScript.OptionsScreenObj.animation.Play("Options_Intro");
    }

    //BUTTON : SHOW STORE SCREEN
    public void BtnShowStore()
    {
        StartCoroutine("showStore");
    }

    private IEnumerator showStore()
    {
        // The store screen is activated before the menu slides out and set active again
        // afterwards, which has no effect if it is still on.
        SMScript.StoreScreenObj.SetActive(true);
        gameObject.animation.Play("MainMenu_MenuOut");
        while (gameObject.animation.IsPlaying("MainMenu_MenuOut"))
        {
            yield return null;
        }

        SMScript.StoreScreenObj.SetActive(true);
        // The wait ends when the Shell_Store object deactivates itself in HideStore; only then
        // does the menu slide back in. Without a Shell_Store on StorePanel nothing waits and
        // MenuIn is not played.
        if (ShellStore != null)
        {
            ShellStore.ShowStore();
            while (ShellStore.gameObject.activeSelf)
            {
                yield return null;
            }
        
            gameObject.animation.Play("MainMenu_MenuIn");
        }
    }

    //BUTTON : SHOW CREDITS SCREEN
    public void BtnShowCredits()
    {
        StartCoroutine("showCredits");
    }

    private IEnumerator showCredits()
    {
        gameObject.animation.Play("MainMenu_Outtro");
        while (gameObject.animation.IsPlaying("MainMenu_Outtro"))
        {
            yield return new WaitForSeconds(0.01f);
        }

        SMScript.CreditsScreenObj.SetActive(true);
        // Credits are driven through the UI_Credits singleton; the loop waits until the credits
        // screen object is switched off elsewhere, then the menu replays its intro.
        UI_Credits.Inst.animation.Play("Credits_In");
        UI_Credits.Inst.ScrollCredits();
        while (SMScript.CreditsScreenObj.activeSelf)
        {
            yield return new WaitForSeconds(0.01f);
        }

        gameObject.animation.Play("MainMenu_Intro");
    }
}

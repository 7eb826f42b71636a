/*
 * Theme picker carousel. currentThemeId indexes IconData and wraps around at both ends. SetButtons
 * fills the previous, current and next buttons, sets the lock icon from the pack and the purchase
 * state, and re-textures the preview tiles through TileSet. SelectButton saves the current theme
 * unless it is locked; a locked theme opens the store pop-up. BtnGoToStore marks the main menu to
 * show the store and closes the options panel.
 */
using UnityEngine;
using System.Collections;

public class UI_Options_Theme : MonoBehaviour {
	
    public bool DebugModeOn = false;
    public GameObject StorePopUpObject;
    public GameObject StorePopUpBtn;
    public GameObject SelectedThemeIcon;
    public GameObject LockIcon;

    public UI_ThemeButton[] MenuButtons;
    public GameObject[] TileObjects;
    public UI_TileThemeData[] IconData;
    private int currentThemeId;
	
    void Start () {
        StorePopUpObject.SetActive(false);
    }
	
    public void InitThemes() {
        // An unknown or missing saved name maps to index 0 through GetThemeId.
        currentThemeId = GetThemeId(PlayerPrefs.GetString("PlayerTheme", UI_Options.DEFAULT_THEME));
        SetButtons(currentThemeId);
        SelectedThemeIcon.GetComponent<UITexture>().mainTexture = IconData[themeIdCheck(currentThemeId)].TileSetIcon;
    }
	
    public void TileSet() {
        // The "Random" set has no icon resource, so it only resets the tiles' rotation.
        if(IconData[currentThemeId].TileSetName != "Random") {
            GameObject IconGO = Resources.Load("Themes/Icons_"+ IconData[currentThemeId].TileSetName) as GameObject;
            for(int i = 0; i < TileObjects.Length; i++) {
                TileObjects[i].GetComponent<Tile>().TileRoot.transform.localEulerAngles = new Vector3(0, 0, 0);
                // Tile i takes texture i, so the loaded Icons set needs at least as many textures
                // as there are TileObjects.
                TileObjects[i].GetComponent<Tile>().TileFace.renderer.material.mainTexture = IconGO.GetComponent<Icons>().IconTextures[i];	
            }
            // The coroutine flips the tiles one after another, 0.025 seconds apart, so the new
            // faces turn over in a wave.
            StartCoroutine("tileResetFlip");
        } else {
            for(int i = 0; i < TileObjects.Length; i++) {
                TileObjects[i].GetComponent<Tile>().TileRoot.transform.localEulerAngles = new Vector3(0, 0, 0);	
            }
        }
    }
    IEnumerator tileResetFlip() {
        for(int i = 0; i < TileObjects.Length; i++) {
            TileObjects[i].animation.Play("Tile_FlipOver");
            yield return new WaitForSeconds(0.025f);
        }
    }
    public void SelectButton() {
        // The lock state comes from the lock icon that the last SetButtons call set.
        if(!LockIcon.activeSelf) {
            SelectedThemeIcon.GetComponent<UITexture>().mainTexture = IconData[themeIdCheck(currentThemeId)].TileSetIcon;
            PlayerPrefs.SetString("PlayerTheme", IconData[themeIdCheck(currentThemeId)].TileSetName);
        } else {
            StorePopUpObject.SetActive(true);
            // Outside the shell scene there is no store to go to, so the pop-up hides its store
            // button.
            if(!ShellManager.Inst) {
                StorePopUpBtn.SetActive(false);
            }
        }
		
    }
	
    public void NextButton() {
        SetButtons(currentThemeId + 1);
    }
	
    public void PrevButton() {
        SetButtons(currentThemeId - 1);
    }
	
    public void SetButtons(int themeId) {
        // Button 1 is the centre, current theme. Buttons 0 and 2 show its wrapped neighbours.
        currentThemeId = themeIdCheck(themeId);

        MenuButtons[1].ButtonIcon.GetComponent<UITexture>().mainTexture = IconData[themeIdCheck(currentThemeId)].TileSetIcon;
        MenuButtons[1].ButtonText.GetComponent<UILabel>().text = IconData[themeIdCheck(currentThemeId)].TileSetName;
        bool isLocked = false;
        // DebugModeOn unlocks every pack. Of the paid packs, only "ThemePack_01" can be unlocked
        // by a purchase.
        if(IconData[themeIdCheck(currentThemeId)].TileSetPack != "Included" && !DebugModeOn) {
            isLocked = true;
            if(IconData[themeIdCheck(currentThemeId)].TileSetPack == "ThemePack_01") {
                if(GameService.Inst.GameServiceManager.Store.HasPurchased("ThemePack_01") == true) {
                    isLocked = false;
                }
            }
        }
        LockIcon.SetActive(isLocked);

        // Neighbours wrap around; for example, with 5 themes at index 0, the left button shows
        // theme 4.
        MenuButtons[0].ButtonIcon.GetComponent<UITexture>().mainTexture = IconData[themeIdCheck(currentThemeId-1)].TileSetIcon;
        MenuButtons[0].ButtonText.GetComponent<UILabel>().text = IconData[themeIdCheck(currentThemeId-1)].TileSetName;

        MenuButtons[2].ButtonIcon.GetComponent<UITexture>().mainTexture = IconData[themeIdCheck(currentThemeId+1)].TileSetIcon;
        MenuButtons[2].ButtonText.GetComponent<UILabel>().text = IconData[themeIdCheck(currentThemeId+1)].TileSetName;

        TileSet();
    }
    public void BtnGoToStore() {
        Debug.Log ("GO TO -> Store");
        StorePopUpObject.SetActive(false);

        if(ShellManager.Inst) {
            ShellManager.Inst.MainMenuScreenObj.GetComponent<Shell_MainMenu>().doShowStore = true;
            // The flag is set before closing, because closing options re-shows the main menu,
            // which reads doShowStore.
            ShellManager.Inst.OptionsScreenObj.GetComponent<UI_Options>().btnCloseOptions();
        }
    }
    public void BtnExitPopUp() {
        StorePopUpObject.SetActive(false);
    }
    /// <summary>
    /// Any negative id becomes the last index and any id past the end becomes 0; for example, with
    /// 5 themes, -1 gives 4 and 5 gives 0.
    /// </summary>
    private int themeIdCheck(int id) {
        if(id < 0) { id = IconData.Length -1; }
        if(id > IconData.Length -1) { id = 0; }
        return id;
    }
    /// <summary>
    /// Returns the first theme whose name matches, or 0 if none does.
    /// </summary>
    private int GetThemeId(string themeName) {
        for(int i = 0; i < IconData.Length; i++) {
            if(IconData[i].TileSetName == themeName) {
                return i;
            }
        }
        return 0;
    }
}

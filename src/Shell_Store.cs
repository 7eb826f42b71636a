using UnityEngine;

/// <summary>
/// Store screen: remove ads, theme pack and tips, with one confirmation flow shared by all.
/// </summary>
public class Shell_Store : MonoBehaviour
{
    //STORE MENU
    public GameObject StoreMenuObj;
    public GameObject BtnRestorePurch;

    public GameObject BtnRemoveAdsObj;
    public UILabel BtnRemoveAdsLbl;

    //TIP JR MENU
    public GameObject TipJarMenuObj;

    //THEMES MENU
    public GameObject ThemeMenuObj;
    public GameObject BtnThemeSelectObj;
    public UILabel BtnThemeSelectLbl;
    public UITexture ThemePackPreview;
    public Texture[] ThemePackIcons;
    public GameObject NextThemeBtnObj;
    public GameObject PrevThemeBtnObj;

    //CONFIRM MENU
    public GameObject ConfirmMenuObj;
    public GameObject ConfirmPurchasePrice;
    public UISprite ConfirmItemIcon;
    public UITexture ConfirmItemTexture;
    public UILabel ConfirmItemName;

    //THANKYOU MENU
    public GameObject ThankYouMenuObj;

    //ERROR MENU
    public GameObject ErrorMenuObj;

    //THEMES TO SHOW
    private int ThemeViewingId = 1;

    //CHECK IF USER IS CURRENTLY IN CONFIROM DIALOG (PREVENTS REQUESTING MORE THAN ONE CONFIRMATION)
    private bool isInConfirmState = false;

    //KEEP TRACK OF ITEM WE ARE HANDLING
    private string PurchasingItem = null;

    //START
    void Start()
    {
        //INITIALIZE ALL THE SCREEN COMPONENTS
        StoreMenuObj.SetActive(true);
        BtnRestorePurch.SetActive(false);
        TipJarMenuObj.SetActive(false);
        ThemeMenuObj.SetActive(false);
        ConfirmMenuObj.SetActive(false);
        ThankYouMenuObj.SetActive(false);
        ErrorMenuObj.SetActive(false);

        //TURN OFF SHELL STORE OBJECT
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        //CHECK IF THE DEVICE IS AN IPHONE.
        //USED TO DETERMINE IF WE SHOULD SHOW "RESTORE PURCHASES" BUTTON
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            BtnRestorePurch.SetActive(true);
        }
    }

    #region SCREEN CONTROLS

    //SHOW THE STORE
    public void ShowStore()
    {
        //TURN ON SHELL STORE OBJECT
        gameObject.SetActive(true);

        TipJarMenuObj.SetActive(false);
        ThemeMenuObj.SetActive(false);
        StoreMenuObj.SetActive(true);

        //IF A PURCHASE IS ALREADY AVAILABLE SET BUTTON TO "Purchased"
        BtnRemoveAdsObj.collider.enabled = true;
        // Uses the store product id, not the menu key.
        if (GameService.Inst.GameServiceManager.Store.HasPurchased("Remove_Ads"))
        {
            BtnRemoveAdsLbl.text = "PURCHASED";
            BtnRemoveAdsObj.collider.enabled = false;
        }

        // The Store_Out animation is expected to call HideStore when it finishes.
        animation.Play("Store_In");
    }

    //CLOSE THE STORE
    public void CloseStore()
    {
        animation.Play("Store_Out");
    }

    //HIDE THE STORE
    public void HideStore()
    {
        // deactivate the store after the slide down animation
        gameObject.SetActive(false);
    }

    //RETURN TO THE MAIN STORE MENU
    public void BtnGoBackToStoreMenu()
    {
        TipJarMenuObj.SetActive(false);
        ThemeMenuObj.SetActive(false);
        StoreMenuObj.SetActive(true);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            BtnRestorePurch.SetActive(true);
        }
    }

    #endregion

    #region STORE MENU BUTTONS

    // RESTORE ANY PREVIOUS PURCHASES
    public void BtnRestorePurchases()
    {
        GameService.Inst.GameServiceManager.Store.RestorePurchases();
    }

    //BUTTON : PURCHASE REMOVE ADS
    public void BtnBuyRemoveAds()
    {
        //DETERMINE IF A CONFIRMATION IS ALREADY IN PROGRESS
        if (!isInConfirmState)
        {
            PurchasingItem = "RemoveAds";
            ConfirmPurchaseDialog();
        }
    }

    //GO TO TIP JAR MENU
    public void BtnGoToTipJar()
    {
        if (!isInConfirmState)
        {
            BtnRestorePurch.SetActive(false);
            StoreMenuObj.SetActive(false);
            TipJarMenuObj.SetActive(true);
        }
    }

    //GO TO THEMES MENU
    public void BtnGoToThemes()
    {
        if (!isInConfirmState)
        {
            BtnRestorePurch.SetActive(false);
            StoreMenuObj.SetActive(false);
            ThemeMenuObj.SetActive(true);

            ThemeViewingId = 1;
            ThemePackPreview.mainTexture = ThemePackIcons[0];

            //IF A PURCHASE IS ALREADY AVAILABLE SET BUTTON TO "Purchased"
            BtnThemeSelectObj.collider.enabled = true;
            if (GameService.Inst.GameServiceManager.Store.HasPurchased("ThemePack_01"))
            {
                BtnThemeSelectLbl.text = "PURCHASED";
                BtnThemeSelectObj.collider.enabled = false;
            }

            //CHECK TOTAL AMOUNT OF THEMES TO DETERMINE IF NEXT BUTTON SHOULD BE USED
            if (ThemePackIcons.Length <= 1)
            {
                NextThemeBtnObj.SetActive(false);
            }

            //HIDE THE PREVIOUS BUTTON BY DEFAULT
            PrevThemeBtnObj.SetActive(false);
        }
    }

    #endregion

    #region THEMES MENU BUTTONS

    //BUTTON : BUY THEMES
    public void BtnBuyTheme()
    {
        //DETERMINE IF A CONFIRMATION IS ALREADY IN PROGRESS
        if (!isInConfirmState)
        {
            PurchasingItem = "ThemePack1";
            ConfirmPurchaseDialog();
        }
    }

    //GO TO NEXT THEME
    public void BtnNextTheme()
    {
        if (!isInConfirmState)
        {
            //MAKE SURE THAT WE DO NOT GO OUT OF ARRAY BOUNDS
            if (ThemeViewingId < ThemePackIcons.Length)
            {
                ThemeViewingId += 1;
            }

            //MAKE SURE THE PREVIOUS BUTTON IS ACTIVE
            if (ThemeViewingId > 1)
            {
                PrevThemeBtnObj.SetActive(true);
            }
        }
    }

    //GO TO PREVIOUS THEME
    public void BtnPreviousTheme()
    {
        if (!isInConfirmState)
        {
            //MAKE SURE THAT WE DO NOT GO OUT OF ARRAY BOUNDS
            if (ThemeViewingId > 1)
            {
                ThemeViewingId -= 1;
            }

            //HIDE THE PREVIOUS BUTTON ON THE FIRST THEME
            if (ThemeViewingId <= 1)
            {
                PrevThemeBtnObj.SetActive(false);
            }
        }
    }

    #endregion

    #region TIP JAR BUTTONS

    //BUTTON : SUPPORT THE GAME WITH A TIP
    public void BtnBuyTipJar1()
    {
        //DETERMINE IF A CONFIRMATION IS ALREADY IN PROGRESS
        if (!isInConfirmState)
        {
            PurchasingItem = "TipJar1";
            ConfirmPurchaseDialog();
        }
    }

    //BUTTON : SUPPORT THE GAME WITH A LARGER TIP
    public void BtnBuyTipJar5()
    {
        //DETERMINE IF A CONFIRMATION IS ALREADY IN PROGRESS
        if (!isInConfirmState)
        {
            PurchasingItem = "TipJar5";
            ConfirmPurchaseDialog();
        }
    }

    public void BtnBuyTipJar10()
    {
        //DETERMINE IF A CONFIRMATION IS ALREADY IN PROGRESS
        if (!isInConfirmState)
        {
            PurchasingItem = "TipJar10";
            ConfirmPurchaseDialog();
        }
    }

    #endregion

    #region SCREEN NAVIGATION

    //DISPLAY THANK YOU OR ERROR MENU DEPENDING ON THE PURCHASE RESULT
    private void PurchasedRemoveAdsCB(bool didSucceed)
    {
        if (didSucceed)
        {
            ThankYouDialog();
        }
        else
        {
            ErrorDialog();
        }
    }

    //DISPLAY THANK YOU OR ERROR MENU DEPENDING ON THE PURCHASE RESULT
    private void PurchasedTheme01CB(bool didSucceed)
    {
        if (didSucceed)
        {
            ThankYouDialog();
        }
        else
        {
            ErrorDialog();
        }
    }

    //DISPLAY THANK YOU OR ERROR MENU DEPENDING ON THE PURCHASE RESULT
    private void PurchasedTipJarCB(bool didSucceed)
    {
        if (didSucceed)
        {
            ThankYouDialog();
        }
        else
        {
            ErrorDialog();
        }
    }

    //DISPLAY CONFIRM PURCHASED DIALOG
    private void ConfirmPurchaseDialog()
    {
        isInConfirmState = true;

        ConfirmMenuObj.SetActive(true);

        //BY DEFAULT SET TO ICON
        ConfirmItemIcon.gameObject.SetActive(true);
        ConfirmItemTexture.gameObject.SetActive(false);
        ConfirmPurchasePrice.SetActive(true);

        // An unknown key leaves the icon and label from the previous dialog.
        switch (PurchasingItem)
        {
            case "RemoveAds":
                ConfirmItemIcon.spriteName = "Icon_RemoveAds";
                ConfirmItemName.text = "Remove Ads";

                break;
            case "ThemePack1":
                ConfirmItemIcon.gameObject.SetActive(false);
                ConfirmItemTexture.gameObject.SetActive(true);
                ConfirmItemTexture.mainTexture = ThemePackIcons[0]; //ALWAYS 0 BECAUSE THIS THEME IS TRIGGERED FROM THEME 1

                ConfirmItemName.text = "Theme Pack 1";
                break;
            case "TipJar1":
                ConfirmItemIcon.spriteName = "Icon_TipJar";
                ConfirmItemName.text = "Tip Jar $1";
                // Tip dialogs hide the price, since the name already shows the amount.
                ConfirmPurchasePrice.SetActive(false);
                break;
            case "TipJar5":
                ConfirmItemIcon.spriteName = "Icon_TipJar";
                ConfirmItemName.text = "Tip Jar $5";
                ConfirmPurchasePrice.SetActive(false);
                break;
            case "TipJar10":
                ConfirmItemIcon.spriteName = "Icon_TipJar";
                ConfirmItemName.text = "Tip Jar $10";
                ConfirmPurchasePrice.SetActive(false);
                break;
        }
    }

    //CLOSE THE DIALOG AND START ALL OVER
    public void CloseConfirmDialog()
    {
        isInConfirmState = false;
        PurchasingItem = null;
        ConfirmMenuObj.SetActive(false);
    }

    //CONFIRM PURCHASE
    public void ConfirmPurchaseYes()
    {
        // The result comes back through the callback, which opens the thank-you or error dialog
        // and locks the store again.
        switch (PurchasingItem)
        {
            case "RemoveAds":
                Debug.Log("STORE --> Purchasing Remove Ads");
                GameService.Inst.GameServiceManager.Store.Purchase("Remove_Ads", PurchasedRemoveAdsCB);
                break;
            case "ThemePack1":
                Debug.Log("STORE --> Purchasing Theme Pack 1");
                GameService.Inst.GameServiceManager.Store.Purchase("ThemePack_01", PurchasedTheme01CB);
                break;
            case "TipJar1":
                Debug.Log("STORE --> Purchasing Tip Jar $1");
                GameService.Inst.GameServiceManager.Store.Purchase("TipJar_1", PurchasedTipJarCB);
                break;
            case "TipJar5":
                Debug.Log("STORE --> Purchasing Tip Jar $5");
                GameService.Inst.GameServiceManager.Store.Purchase("TipJar_5", PurchasedTipJarCB);
                break;
            case "TipJar10":
                Debug.Log("STORE --> Purchasing Tip Jar $10");
                GameService.Inst.GameServiceManager.Store.Purchase("TipJar_10", PurchasedTipJarCB);
                break;
        }

        // Closed as soon as the request is made, so the lock is off until the callback arrives.
        ConfirmMenuObj.SetActive(false);
        isInConfirmState = false;
    }

    //DISPLAY THANK YOU MENU
    private void ThankYouDialog()
    {
        isInConfirmState = true;
        ThankYouMenuObj.SetActive(true);
    }

    //CLOSE THE THANK YOU REAL ESTATE
    public void BtnReturnFromThankYou()
    {
        isInConfirmState = false;
        ThankYouMenuObj.SetActive(false);
    }

    //DISPLAY ERROR MENU
    private void ErrorDialog()
    {
        isInConfirmState = true;
        ErrorMenuObj.SetActive(true);
    }

    //CLOSE THE ERROR REAL ESTATE
    public void BtnReturnFromError()
    {
        isInConfirmState = false;
        ErrorMenuObj.SetActive(false);
    }

    #endregion
}

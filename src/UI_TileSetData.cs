/*
 * Serializable data: a theme's name, icon and pack, and a carousel button's three parts.
 */
using System;
using UnityEngine;

[Serializable]
public class UI_TileThemeData {
    public string TileSetName;
    public Texture TileSetIcon;
    /// <summary>
    /// Only the value "Included" leaves a theme unlocked without a purchase.
    /// </summary>
    public string TileSetPack = "Included";
}

[Serializable]
public class UI_ThemeButton {
    public GameObject ButtonBase;
    public GameObject ButtonIcon;
    public GameObject ButtonText;
}

/*
 * Holds a static flag, kept across scene loads, for showing the main menu.
 */
using UnityEngine;

public class GameData
{
    public static bool showMainMenu = true;
}

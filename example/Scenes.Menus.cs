// The GamePlay scene's menus: quests and stars, statistics, shop, colours, ads, coins and the
// animators of the menu screens with their events.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMenus()
    {
    }
}

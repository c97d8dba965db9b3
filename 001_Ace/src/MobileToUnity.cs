/*
 * Forwards a draw-house request by passing the command name "DrawHouse" to CUserInterface's common
 * handler.
 */
using UnityEngine;

public class MobileToUnity
{
    public static void DrawHouse()
    {
        CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
    }
}

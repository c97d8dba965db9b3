/*
 * Offers a static drawing-report hook that only logs a fixed finished-drawing message.
 */
using UnityEngine;

public class UnityToMobile
{
    //上报画的点的坐标（包括单次上报和多次上报）
    public static void _UserDrawPointAddedNewRoom(string str)
    {
        Debug.Log("画完了");
    }
}

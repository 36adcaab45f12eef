/*
 * Static fields that keep their values across scene loads; the three goto fields start at -1.
 */
using UnityEngine;

public class LevelEnd 
{
    public static float addTime;
    public static int gotoSpecial = -1;
    public static int gotoEquip = -1;
    public static int gotoZombie = -1;
}

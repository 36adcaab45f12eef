/*
 * Sorts Transforms by ascending world x; any pair that is not two Transforms compares as equal.
 */
using System.Collections;
using UnityEngine;

public class StructComparer : IComparer
{
    public int Compare(System.Object x, System.Object y)
    {
        if (!(x is Transform && y is Transform))
        {
            return 0;
        }
        Transform tx = x as Transform;
        Transform ty = y as Transform;

        return tx.position.x.CompareTo(ty.position.x);
    }
}

/*
 * Holds the side length, in cells, of the square block field.
 */
using UnityEngine;

public static class GameDefine
{
    public static readonly int FieldWidth = 5;
}

/*
 * Lists four prop item kinds; Blank is first, so it equals zero.
 */
using UnityEngine;

public enum PropItemType
{
    Blank,
    Ball,
    InkColor,
    Star,
}

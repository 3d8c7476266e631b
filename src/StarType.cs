/*
 * Lists two star kinds; Default is zero and so is the default value.
 */
using UnityEngine;

public enum StarType
{
    Default,
    Halo,
};

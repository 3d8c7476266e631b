/*
 * Lists three button image kinds inside the Utils namespace, with DISABLE as zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    public enum ButtonImageType
    {
        DISABLE,
        BLUE,
        ORANGE,
    }

}

/*
 * Declares an internal enum of three transition styles, visible only within its assembly.
 */
using UnityEngine;
using DG.Tweening;

enum TransitionType
{
    SlideIn,
    SlideOut,
    FadeOutIn
};

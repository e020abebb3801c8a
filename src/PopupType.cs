/*
 * Popup layouts by button count: one, two or three buttons.
 */
using UnityEngine;

public enum PopupType
{
    oneButton,
    twoButton,
    threeButtons
}

/*
 * Ad kinds with fixed values: Billboard 0, interstitials 1 and 2.
 */
using UnityEngine;

public enum AdType
{
    Billboard = 0,
    InteractiveInterstitial = 1,
    NonInteractiveInterstitial = 2
}

/*
 * Describes one ad: ID, impression range and count, AdType, altasIndex, URL.
 */
using UnityEngine;

public struct AdData
{
    public int ID;

    public int minImpressions;
    public int maxImpressions;

    public AdType adType;

    public int altasIndex;

    public string URL;

    public int recordedImpressions;
    
}

/// <summary>
/// Pickup sounds for currency, each power-up and daily challenge items.
/// </summary>
public enum PowerupSounds
{
    CurrencyCollection,
    MagnetismCollection,
    ChickenAwayCollection,
    MultiplierDoublerCollection,
    RickshawRiderCollection,
    PremiumCurrencyCollection,
    DailyChallengeCollection,
    VermicelliCollection
}

/// <summary>
/// Character mesh variants, numbered from zero in declaration order.
/// </summary>
public enum CharacterMeshes
{
    Sheeda_Pants,
    Sheeda_Shalwar,
    Sheeda_Shorts,
    chutki,
    Babloo
}

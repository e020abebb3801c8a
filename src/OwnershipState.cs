/// <summary>
/// Ownership values ranked by number: NotOwned -1, Owned 0, Equipped 1.
/// </summary>
public enum OwnershipState
{
    NotOwned = -1,
    Owned =  0,
    Equipped = 1
}

/// <summary>
/// Music tracks for gameplay, menus, power-ups, trailer and landmarks, numbered from zero.
/// </summary>
public enum Music
{
    Gameplay,
    Menu,
    RickshawRider,
    Headstart,
    Trailer,
    ShahiFort,
    MinarePakistan
}

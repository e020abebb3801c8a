/// <summary>
/// Hen sounds; IntroCluck is the only member, with value 0.
/// </summary>
public enum HenSounds
{
    IntroCluck
}

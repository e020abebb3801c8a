/// <summary>
/// Environment sounds: city ambience is 0, dog bark is 1.
/// </summary>
public enum EnvironmentSounds
{
    CityAmbience,
    DogBark
}

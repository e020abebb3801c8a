/// <summary>
/// Landmarks; NoLandmark is 0, followed by the two named landmarks.
/// </summary>
public enum Landmarks
{
    NoLandmark,
    ShahiFort,
    MinarePakistan    
}

/// <summary>
/// Enemy sound cues, from knife sharpening to slap reaction, from zero.
/// </summary>
public enum EnemySounds
{
    KnifeSharpen,
    OpeningDialogue,
    GameOver,
    OpeningSet_Idle,
    Stumble,
    SlapReaction
}

/// <summary>
/// Player sound cues, from running, jumping and collisions to reactions, stumbling and power-up
/// pickups, numbered from zero.
/// </summary>
public enum PlayerSounds
{
    Run,
    Jump,
    JumpLand,
    Roll,
    Collision_Metal,
    Collision_Wood,
    
    //Sheeda
    Reaction_Collision,
    ReviveSlap,
    EvadedQassai,
    HenLost,
    
    Stumble,
    
    //Power-ups
       PowerupPickup,
       
       ReviveDialogue,
       
       Headstart_Start,
       ChickenAway_Pickup,
       Vermicelli_Pickup
}

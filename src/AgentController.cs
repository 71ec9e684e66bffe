using UnityEngine;

/// <summary>
/// A ship of the skies that is not the player's: whom it is fighting, and whether it is dying.
/// </summary>
public class AgentController : Actor
{
    public bool Dying;
    public GameObject CurrentOpponent;
}

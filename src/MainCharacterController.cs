using UnityEngine;

/// <summary>
/// The player's controls. The cutscenes only turn it off and on through enabled; the controls
/// themselves are the rest of the game.
/// </summary>
public class MainCharacterController : MonoBehaviour
{
}

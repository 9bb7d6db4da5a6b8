using UnityEngine;

/// <summary>
/// The glowing moon's lantern, on its "Point light". The closing cutscene only turns it on through
/// enabled; its look is the rest of the game.
/// </summary>
public class LanternBehaviourScript : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Holder of the scene's effects, found by GameController when the player is set up.
/// </summary>
public class EffectsHandler : MonoBehaviour {
}

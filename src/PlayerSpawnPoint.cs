using UnityEngine;

/// <summary>
/// Marks a place where the player can start; only its transform is read.
/// </summary>
public class PlayerSpawnPoint : MonoBehaviour {
}

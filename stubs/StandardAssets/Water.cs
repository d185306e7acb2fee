// Stand-in for the standard assets' Water script: it only draws reflections in Unity, so here it
// marks a water surface.
using UnityEngine;

public class Water : MonoBehaviour
{
}

// Stand-in for Simple Waypoint System's PathManager (SWS): a path whose waypoints are the child
// transforms of its object, in order; splineMove follows them.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
	}
}

// Stand-in for Simple Waypoint System's splineMove (SWS): StartMove puts the object on the first
// waypoint (the child transforms of pathContainer's object, in order) and carries it along the path
// at speed units per second, as a path tween does: where it is on the path depends on the time
// gone, reading where the waypoints are as it goes; it stops at the last waypoint or on Stop.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed = 5f;

		readonly List<Transform> waypoints = new List<Transform>();
		float travelled;
		bool moving;

		public void StartMove()
		{
			Stop();
			if (pathContainer == null) {
				Debug.LogWarning(name + " has no path container to move on.");
				return;
			}
			foreach (Transform waypoint in pathContainer.transform) waypoints.Add(waypoint);
			if (waypoints.Count == 0) return;
			transform.position = waypoints[0].position;
			travelled = 0f;
			moving = waypoints.Count > 1;
		}

		public void Stop()
		{
			moving = false;
			waypoints.Clear();
			travelled = 0f;
		}

		void Update()
		{
			if (!moving) return;
			travelled += speed * Time.deltaTime;
			float left = travelled;
			for (int i = 1; i < waypoints.Count; i++) {
				if (waypoints[i] == null || waypoints[i - 1] == null) {
					Stop();
					return;
				}
				Vector3 from = waypoints[i - 1].position, to = waypoints[i].position;
				float length = Vector3.Distance(from, to);
				if (left <= length) {
					transform.position = Vector3.MoveTowards(from, to, left);
					return;
				}
				left -= length;
			}
			transform.position = waypoints[waypoints.Count - 1].position;
			moving = false;
		}
	}
}

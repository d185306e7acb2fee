// Stand-in for Simple Waypoint System's splineMove (SWS): StartMove puts the object on the first
// waypoint (the child transforms of pathContainer's object, in order) and moves it each frame at
// speed units per second to each next one, reading where they are as it goes; it stops at the last
// waypoint or on Stop.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed = 5f;

		readonly List<Transform> waypoints = new List<Transform>();
		int next;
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
			next = 1;
			moving = next < waypoints.Count;
		}

		public void Stop()
		{
			moving = false;
			waypoints.Clear();
			next = 0;
		}

		void Update()
		{
			if (!moving) return;
			float step = speed * Time.deltaTime;
			while (moving && step > 0f) {
				if (waypoints[next] == null) {
					Stop();
					return;
				}
				Vector3 goal = waypoints[next].position;
				float distance = Vector3.Distance(transform.position, goal);
				if (distance > step) {
					transform.position = Vector3.MoveTowards(transform.position, goal, step);
					return;
				}
				transform.position = goal;
				step -= distance;
				if (++next >= waypoints.Count) moving = false;
			}
		}
	}
}

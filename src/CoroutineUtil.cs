/*
 * Coroutine that waits a number of real seconds, ignoring Time.timeScale, by checking once per
 * frame.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil
{
		public static IEnumerator WaitForRealSeconds(float time)
		{
				float start = Time.realtimeSinceStartup;
				while (Time.realtimeSinceStartup < start + time)
				{
						yield return null;
				}
		}
}

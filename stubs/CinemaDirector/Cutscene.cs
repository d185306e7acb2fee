// Stand-in for Cinema Director's Cutscene (CinemaDirector), with the game's additions cutSceneIndex
// and OnCutSceneComplete: Play runs it on the frame loop from the next frame, RunningTime advancing
// by Time.deltaTime, until it reaches Duration; then the state goes back to Inactive and
// OnCutSceneComplete(cutSceneIndex, this) is raised. Skip jumps to the end and completes the same way.
using System;
using UnityEngine;

namespace CinemaDirector
{
	public class Cutscene : MonoBehaviour
	{
		public enum CutsceneState { Inactive, Playing }

		[SerializeField] float duration = 30f;
		public int cutSceneIndex;
		public event Action<int, Cutscene> OnCutSceneComplete;

		CutsceneState state = CutsceneState.Inactive;
		int playFrame = -1;

		public float Duration {
			get { return duration; }
			set { duration = value <= 0f ? 0.1f : value; }
		}

		public float RunningTime { get; set; }

		public CutsceneState State { get { return state; } }

		public void Play()
		{
			if (state == CutsceneState.Playing) return;
			if (RunningTime >= duration) RunningTime = 0f;
			state = CutsceneState.Playing;
			playFrame = Time.frameCount;
		}

		public void Skip()
		{
			if (state != CutsceneState.Playing) return;
			RunningTime = duration;
			Complete();
		}

		void Update()
		{
			if (state != CutsceneState.Playing || Time.frameCount == playFrame) return;
			RunningTime += Time.deltaTime;
			if (RunningTime < duration) return;
			RunningTime = duration;
			Complete();
		}

		void Complete()
		{
			state = CutsceneState.Inactive;
			if (OnCutSceneComplete != null) OnCutSceneComplete(cutSceneIndex, this);
		}
	}
}

using System.Collections;
using UnityEngine;

public static class AnimationExtensions
{
    /// <summary>
    /// Coroutine that plays a clip; with useTimeScale false it advances on real time so it keeps
    /// going while Time.timeScale is 0.
    /// </summary>
    public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        // In this case, we do not want to rely on the Unity time system. Instead, we manually sample the the clip at the given time... The result is the same but
        // we get full control over how the animation is time sliced.
        if (!useTimeScale)
        {
            AnimationState _currState = animation[clipName];

            bool isPlaying = true;
            float _progressTime = 0F;
            float _timeAtLastFrame = 0F;
            float _timeAtCurrentFrame = 0F;
            float deltaTime = 0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;

                _timeAtLastFrame = _timeAtCurrentFrame;
                _progressTime += deltaTime;

                // Sampling by hand sets the pose explicitly each frame from the elapsed real time.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    // Looping clips never end here, so onComplete is only reached for non-looping
                    // clips.
                    if (_currState.wrapMode != WrapMode.Loop)
                        isPlaying = false;
                    else
                        _progressTime = 0.0f;
                }

                yield return new WaitForEndOfFrame();
            }

            yield return null;

            if (onComplete != null)
                onComplete();
        }
        // We can rely on the built in play system: Unity will use Time.timeScale to timeslice the animation
        else
        {
            // onComplete is called once the clip has played for its length in scaled time.
            animation.Play(clipName);
            yield return new WaitForSeconds(animation[clipName].length);
            if (onComplete != null)
                onComplete();
        }
    }
}

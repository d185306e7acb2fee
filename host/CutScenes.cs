using UnityEngine.SceneManagement;

/// <summary>The story cutscene scenes.</summary>
public static class CutScenes
{
	public static void Register()
	{
	}
}

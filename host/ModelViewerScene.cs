using UnityEngine;
using static SceneKit;

/// <summary>
/// The model viewer scene: GUIController's ten OnGUI buttons, each showing one of ten models.
/// </summary>
public static class ModelViewerScene
{
	public static void Build()
	{
		// Loaded from the paused menu; the viewer's models turn in time, as the cutscene stages do.
		Time.timeScale = 1f;
		MainCamera(new Vector3(0f, 2f, -6f));
		GUIController gui = Obj("GUI", null).AddComponent<GUIController>();
		gui.ListaPrefInst = Prefabs.viewerModels;
	}
}

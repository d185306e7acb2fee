using UnityEngine;
using static SceneKit;

/// <summary>
/// The model viewer scene: GUIController's ten OnGUI buttons, each showing one of ten models.
/// </summary>
public static class ModelViewerScene
{
	public static void Build()
	{
		GameObject cam = Obj("Main Camera", null, new Vector3(0f, 2f, -6f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GUIController gui = Obj("GUI", null).AddComponent<GUIController>();
		gui.ListaPrefInst = Many(10, i => Prefabs.viewerModels[i]);
	}
}

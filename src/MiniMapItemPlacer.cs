/*
 * Attaches and removes a minimap marker component on this object, configured from the inspector
 * prefab, icon and size.
 */
using UnityEngine;

public class MiniMapItemPlacer : MonoBehaviour
{
	public GameObject miniMapGraphicPrefab;
	public Sprite miniMapIcon;
	private bl_MiniMapItem mapItem;
	public float mapItemSize = 10;

	public void DestroyMiniMapItem()
	{
		if (mapItem != null) {
			mapItem.DestroyItem(true);
			Destroy(mapItem);
		}
	}

	public void CreateMiniMapItem()
	{
		// Nothing is added unless both the graphic prefab and icon are assigned, leaving mapItem
		// unchanged.
		if (miniMapGraphicPrefab != null && miniMapIcon != null) {
			mapItem = this.gameObject.AddComponent<bl_MiniMapItem>();
			mapItem.GraphicPrefab = miniMapGraphicPrefab;
			mapItem.Icon = miniMapIcon;
			mapItem.Size = mapItemSize;
			mapItem.InfoItem = string.Empty;
			mapItem.OffScreen = false;
			mapItem.isInteractable = false;
			mapItem.BorderOffScreen = 0.01f;
			mapItem.OffScreenSize = 10;
			mapItem.m_Effect = ItemEffect.None;
		}
	}
}

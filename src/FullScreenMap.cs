/*
 * Builds the full-screen map overlay whenever it is enabled. Once the game has started, it clears
 * any icons left from before and creates one icon for each bl_MiniMapItem that has a target. Each
 * icon and the player marker is placed by projecting its world position through
 * fullScreenMapCamera into the rectangle of iconsParent. Before the game starts, it only hides the
 * player marker and moves the icons parent to the origin. Icons are kept in iconItems until
 * OnDisable destroys them, so each showing is rebuilt from the current scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FullScreenMap : MonoBehaviour
{
    public Transform iconsParent;
    public Camera fullScreenMapCamera;
    public RectTransform playerIconRect;

    public bl_IconItem buttonItemPrefab;

    private List<bl_IconItem> iconItems;

    private float originalYPos;

    void Awake()
    {
        // Cached once so that OnEnable can restore this vertical offset after the pre-game branch
        // has moved the parent to zero.
        originalYPos = iconsParent.localPosition.y;
    }

    void OnEnable ()
    {
        // Before the game starts, no icons are built at all.
        if (!GameController.SharedController().isGameStarted)
        {
            playerIconRect.gameObject.SetActive(false);
            iconsParent.localPosition = new Vector2(0.0f, 0.0f);
        }
        else
        {
            iconsParent.localPosition = new Vector2(0.0f, originalYPos);
            playerIconRect.gameObject.SetActive(true);
            // Clearing must come before AddNewItems, which replaces iconItems with a new list and
            // would otherwise lose track of the old icons.
            RemovePlacedItems();
            AddNewItems();
        }
    }

    void OnDisable()
    {
        RemovePlacedItems();
    }

    void RemovePlacedItems()
    {
        if (iconItems != null)
        {
            // Takes the last entry each time and removes it before destroying it, so the loop ends
            // once the list is empty; the Clear after it then has nothing left to remove.
            while (iconItems.Count > 0)
            {
                bl_IconItem ii = iconItems[iconItems.Count - 1];
                iconItems.Remove(ii);
                ii.DestroyIcon(true);
            }
            iconItems.Clear();
        }
    }

    void AddNewItems()
    {
        iconItems = new List<bl_IconItem>();
        RectTransform rt = iconsParent.GetComponent<RectTransform>();
        bl_MiniMapItem[] mapItems = FindObjectsOfType<bl_MiniMapItem>();

        for (int i = 0; i < mapItems.Length; i++)
        {
            // Items without a target are skipped, because their position could not be projected.
            if (mapItems[i].Target == null)
            {
                continue;
            }

            Sprite Icon = mapItems[i].Icon;
            float Size = mapItems[i].Size;
            Vector3 targetPosition = mapItems[i].Target.position;
            // Height is flattened so that only the ground-plane position decides where the icon
            // lands on the map.
            targetPosition.y = 0.0f;
            Vector3 OffSet = mapItems[i].OffSet;

            bl_IconItem icon = Instantiate(buttonItemPrefab);
            icon.GetComponent<Image>().sprite = Icon;
            // The icon's edge is 1.25 times the item's Size; for example, a Size of 20 gives a 25
            // by 25 icon.
            icon.GetComponent<RectTransform>().sizeDelta = (Vector2.one * Size) * 1.25f;
            icon.InfoText.text = string.Empty;

            icon.transform.SetParent(iconsParent);
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;

            Vector2 ViewportPosition = fullScreenMapCamera.WorldToViewportPoint(targetPosition + OffSet);
            // Viewport coordinates run from 0 to 1, so each one is scaled by the parent's size and
            // shifted by half of it to get an offset from the parent's centre. For an 800-wide
            // parent, a viewport x of 0.75 gives 600 - 400 = 200.
            Vector2 WorldObject_ScreenPosition = new Vector2(
                                                    (ViewportPosition.x * rt.sizeDelta.x) - (rt.sizeDelta.x * 0.5f),
                                                    (ViewportPosition.y * rt.sizeDelta.y) - (rt.sizeDelta.y * 0.5f));
            icon.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;

            // After being added, each icon is reordered: icons whose sprite name contains one of
            // the listed names are moved last so they draw over the others, and the rest are put
            // at sibling index 2.
            iconItems.Add(icon);

            // icon order
            if (Icon.name.Contains("map_green") || Icon.name.Contains("book") || Icon.name.Contains("nymph") 
                || Icon.name.Contains("map_orange") || Icon.name.Contains("map_black") || Icon.name.Contains("map_blue") 
                || Icon.name.Contains("map_green") || Icon.name.Contains("map_queen") || Icon.name.Contains("map_red") 
                || Icon.name.Contains("map_ant") || Icon.name.Contains("map_wizard") || Icon.name.Contains("map_yellow"))
                icon.transform.SetAsLastSibling();
            else
                icon.transform.SetSiblingIndex(2);
        }

        // The player marker uses the same flattening and projection as the icons. It is made the
        // last sibling after the loop, so it draws above every icon.
        Vector3 playerPosition = GameController.SharedController().player.transform.position;
        Vector3 playerRotation = GameController.SharedController().player.transform.eulerAngles;
        playerPosition.y = 0.0f;

        Vector2 playerViewport = fullScreenMapCamera.WorldToViewportPoint(playerPosition);
        Vector2 playerScreenPosition = new Vector2((playerViewport.x * rt.sizeDelta.x) - (rt.sizeDelta.x * 0.5f), (playerViewport.y * rt.sizeDelta.y) - (rt.sizeDelta.y * 0.5f));
        playerIconRect.anchoredPosition = playerScreenPosition;
        // Unity's yaw grows clockwise when seen from above, while a positive z rotation turns a UI
        // element counterclockwise, so the sign is flipped.
        playerIconRect.eulerAngles = new Vector3(0, 0, -playerRotation.y);
        playerIconRect.SetAsLastSibling();
    }
}

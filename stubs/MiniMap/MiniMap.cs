// Stand-in for the UGUI MiniMap kit: bl_MiniMap follows its target, each bl_MiniMapItem puts an
// icon made from its graphic prefab on the minimap, and bl_IconItem is an icon of the big map.
using UnityEngine;
using UnityEngine.UI;

public enum ItemEffect { None = 0 }

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
	/// <summary>Parent of the item icons; the minimap's own object when not set.</summary>
	public RectTransform iconsRoot;

	void LateUpdate()
	{
		if (m_Target == null) return;
		Vector3 p = m_Target.transform.position;
		transform.position = new Vector3(p.x, transform.position.y, p.z);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, m_Target.transform.eulerAngles.y, transform.eulerAngles.z);
	}

	internal Transform IconsParent { get { return iconsRoot != null ? iconsRoot : transform; } }
}

public class bl_MiniMapItem : MonoBehaviour
{
	public GameObject GraphicPrefab;
	public Sprite Icon;
	public float Size = 20f;
	public bool OffScreen = true;
	public bool isInteractable = true;
	public float BorderOffScreen = 0.01f;
	public float OffScreenSize = 10f;
	public ItemEffect m_Effect = ItemEffect.None;
	public string InfoItem = string.Empty;
	public Transform Target;
	public Vector3 OffSet = Vector3.zero;
	GameObject icon;

	void Awake()
	{
		if (Target == null) Target = transform;
	}

	void Start() { CreateIcon(); }

	void CreateIcon()
	{
		bl_MiniMap map = FindObjectOfType<bl_MiniMap>();
		if (map == null || GraphicPrefab == null || icon != null) return;
		icon = Instantiate(GraphicPrefab, map.IconsParent, false);
		Image image = icon.GetComponent<Image>();
		if (image != null) image.sprite = Icon;
		RectTransform rt = icon.GetComponent<RectTransform>();
		if (rt != null) rt.sizeDelta = Vector2.one * Size;
	}

	void OnEnable() { if (icon != null) icon.SetActive(true); }
	void OnDisable() { if (icon != null) icon.SetActive(false); }
	void OnDestroy() { DestroyItem(true); }

	/// <summary>Removes this item's icon from the minimap, at once or at the end of the frame.</summary>
	public void DestroyItem(bool inmediate)
	{
		if (icon == null) return;
		if (inmediate) DestroyImmediate(icon);
		else Destroy(icon);
		icon = null;
	}
}

public class bl_IconItem : MonoBehaviour
{
	public Text InfoText;

	public void DestroyIcon(bool inmediate)
	{
		if (inmediate) DestroyImmediate(gameObject);
		else Destroy(gameObject);
	}
}

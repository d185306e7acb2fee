/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum MagicType {
	kLightening = 0,
	kInvincibility,
	kIceBall,
	kFireball
}

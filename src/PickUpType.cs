/// <summary>
/// What a nymph carries, numbered from zero: potion, key or points.
/// </summary>
public enum PickUpType {
	kPotion = 0,
	kKey,
	kPoints
}

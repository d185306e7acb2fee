/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum OtherMagicItemType {
	kCauldronBlue = 0,
	kClawRed,
	kFeatherGreen,
	kSeedsPurple
}

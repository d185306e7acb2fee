/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum KeyType {
	kBlue = 0,
	kGold,
	kGreen,
	kSilver
}

/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum PotionType {
	kBlack = 0,
	kBlue,
	kGreen,
	kRed
}

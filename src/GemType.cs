/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum GemType {
	kBlue = 0,
	kGreen,
	kPink,
	kRed
}

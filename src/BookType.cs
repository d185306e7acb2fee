/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum BookType {
	kBlack = 0,
	kBlue,
	kGreen,
	kOrange
}

/// <summary>
/// Saved by number in Controller's keys, so members keep their order.
/// </summary>
public enum ChestType {
	kBlue = 0,
	kGreen,
	kRed,
	kWood
}

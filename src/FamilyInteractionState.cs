/// <summary>
/// Steps of a family interaction, from none to having become family.
/// </summary>
public enum FamilyInteractionState {
	kNone = 0,
	kIdle,
	kMovingTowardsPlayer,
	kAskingPlayer,
	kFightingPlayer,
	kRunningAway,
	kBecomingFamily,
	kBecameFamily
}

/// <summary>
/// A nymph's states in order: found, blowing petals, flying.
/// </summary>
public enum NymphState {
	kFound = 0,
	kBlowPetals,
	kFly
}

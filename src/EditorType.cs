/// <summary>
/// Three editor kinds, numbered from zero: kTexture, kTatoo and kCallSound.
/// </summary>
public enum EditorType {
	kTexture = 0,
	kTatoo,
	kCallSound
}

/// <summary>
/// Ten values numbered from 0 in declared order, so kMagicThunderbolt is 9.
/// </summary>
public enum SurpriseItemType {
	kDepleteHunger = 0,
	kDepleteWater,
	kFillHunger,
	kFillWater,
	kEnemyGiant,
	kFreePoints,
	kMagicFireball,
	kMagicIceball,
	kMagicInvincibility,
	kMagicThunderbolt
}

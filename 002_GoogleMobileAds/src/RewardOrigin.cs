/// <summary>
/// Reward origins; COUNT is 12, one past levelUp at 11.
/// </summary>
public enum RewardOrigin
{
	undef = 0,
	animalDischargeReferral,
	animalDischargeHealed,
	specialTherapy,
	personalHelper,
	condition,
	care,
	foodQuality,
	comfort,
	postcard,
	video,
	levelUp,

	COUNT
}

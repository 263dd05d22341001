/// <summary>
/// Enums for animal data: class, state, mode, special animation, target, object position, species,
/// object type and photo type. Most reserve 0 for undef or none, so an unset field is recognisable.
/// AnimalClass ends with COUNT, 8 here.
/// </summary>
public enum AnimalClass
{
	undef = 0,
	none,
	all,
	small_cat,
	large_dog,
	large_bear,
	small_bear,
	small_horse,

	COUNT
}

/// <summary>
/// AnimalState has no COUNT, and its last member, wakeup, is 10.
/// </summary>
public enum AnimalState
{
	undef = 0,
	walking,
	idle,
	waiting,
	drink,
	eat,
	sleep,
	treat,
	busy,
	minigame,
	wakeup,
}

/// <summary>
/// AnimalMode has no undef, so a default value is inside (0).
/// </summary>
public enum AnimalMode
{
	inside,
	transition_in,
	transition_out,
	outside,
	minigame,
}

public enum AnimalSpecialAnimationType
{
	undef = 0,
	idle,
	sleep,
	busy,
}

public enum AnimalTargetType
{
	undef = 0,
	std,
	outside,
	sleep,
	food,
	drink,
	idle,
	flap_inside,
	flap_outside,
	ultrasonic,
	cardiogram,
	weigh,
	spirometry,
	cage,
}

/// <summary>
/// Positions on an animal; COUNT is 12, one past head at 11.
/// </summary>
public enum AnimalObjectPosition
{
	undef = 0,
	back,
	ear,
	chest,
	stomach,
	mouth,
	nose,
	leg_fore,
	leg_hind,
	stroke, // used in daily event; no position; only graphical for stroking animals
	animal, // used for action "feed(food)" when a stringData0 has animal_type
	head,   // used for action "feed(test)"

	COUNT
}

/// <summary>
/// Species, with undef, none and all first (0 to 2); COUNT is 20, one past antelope.
/// </summary>
public enum AnimalType
{
	undef = 0,
	none,
	all,
	labrador,
	polar_bear,
	panda,
	raccoon,
	redfox,
	wolf,
	cat,
	ocelot,
	sloth,
	koala,
	blackbear,
	arcticfox,
	blackfox,
	alpaca,
	llama,
	rendeer,
    antelope,

	COUNT
}

/// <summary>
/// Named points on an animal model; COUNT is 20, one past bloodSamplePosition at 19.
/// </summary>
public enum AnimalObjectType
{
	undef = 0,
	collider,
	dockingPoint,
	injectionPosition,
	bandagePosition,
	suturationPosition,
	disinfectionPosition,
	tickPosition,
	rubPosition,
	photoPositionPortrait,
	thermometerPosition,
	ultrasonicPosition,
	xRayPosition,
	cardioPosition,
	weighPosition,
    spirometryPosition,
    photoPositionPostcard1,
    photoPositionPostcard2,
    photoPositionPostcard3,
	bloodSamplePosition,
    
	COUNT
}

/// <summary>
/// Photo kinds, with none as the default 0.
/// </summary>
public enum AnimalPhotoType
{
	none = 0,
	portrait,
	postcard,
	postcardTest,
}

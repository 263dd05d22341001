/// <summary>
/// Action kinds numbered by position, from undef 0 to daily_video_quest 31, with COUNT 32 after
/// them. Inserting a member in the middle renumbers every later one.
/// </summary>
public enum ActionType
{
	undef = 0,
	feed,
	water,
	clean,
	examine,
	room_upgrade,
	stroke,
	collect_loot,
	desprecated_1,
	desprecated_2,
	desprecated_3,
	collect_daily_bonus,
	treats,
	heal,
	therapy,
	collect_coins,
	have_coins,
	hire_helper,
	buy_room,
	status_full_care,
	status_full_food,
	status_full_comfort,
	status_full_condition,
	decorate_room,
	place_decoration,
	buy_animal,
	level_up,
	finished_quest_state,
	open_door,
	treatment,
	level_reached,
	daily_video_quest,

	COUNT
}

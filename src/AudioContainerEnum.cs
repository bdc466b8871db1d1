/// <summary>
/// The names of the game's sound effects, as AudioContainer finds them.
/// </summary>
public class AudioContainerEnum {
	public enum ContainerEnum {
		generic,
		error,
		mission,
		ui_purchase,
		ui_consumable,
		ui_cool,
		ui_wow,
		ui_on_off_items,
		opening_active,
		opening_idle,
		forest_sound,
		chaser_step,
		tiger_roar,
		broken_obstacle,
		turn,
		game_slide,
		game_chew,
		game_jump,
		game_tripping,
		game_shield,
		game_fall_hole,
		game_hit_obstacle,
		penguin_yeah
	}
}

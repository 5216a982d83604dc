/// <summary>
/// Holds the preference keys for stored best scores and current mode, plus the scene names loaded
/// for each mode.
/// </summary>
public static class GameConstans
{
	public const string KEY_BEST_SCORE = "KEY_BEST_SCORE";
	public const string KEY_SPIRAL_BEST_SCORE = "KEY_SPIRAL_BEST_SCORE";

	public const string SPIRAL_MODE = "SpiralScene";
	public const string VORTEX_MODE="VortexScene";

	public const string KEY_CURRENT_MODE="KEY_CURRENT_MODE";
}

/// <summary>
/// Declares three enums; GameState drives the round flow in GameLogicSpiral.
/// </summary>
public enum ElementType{
	FullBlock = 0,
	BlockandBall = 1,
	RandomBall = 2,
}

public enum GameMode {
	Spiral_Mode, Vortex_Mode
}

public enum GameState {
	WaitForStart, Playing, Pause, WaitForContinue, GameOver
}

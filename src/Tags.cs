using UnityEngine;

/// <summary>
/// Tag strings must match the tags defined in the Unity project.
/// </summary>
public static class Tags
{
	/// <summary>
	/// The block
	/// </summary>
	public const string Block = "Block";
	/// <summary>
	/// The ball
	/// </summary>
	public const string Ball = "Ball";
	/// <summary>
	/// The snake
	/// </summary>
	public const string Snake = "Snake";
	/// <summary>
	/// The snake head
	/// </summary>
	public const string SnakeHead = "SnakeHead";
	/// <summary>
	/// The snake ball
	/// </summary>
	public const string SnakeBall = "SnakeBall";

	public const string SpeedUp = "SpeedUp";
}

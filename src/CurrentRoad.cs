//赛道上的车道，决定AI骑手的横向偏移
public enum CurrentRoad {
	/// <summary>
	/// Declared order gives Left = 0, Mid = 1, Right = 2.
	/// </summary>
	Left,
	Mid,
	Right
}

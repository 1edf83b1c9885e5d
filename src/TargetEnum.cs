/// <summary>
/// Names a target quantity: height, distance, pan along X or Y, or pivot.
/// </summary>
public enum TargetEnum
{
	Height,
	Distance,
	PanX,
	PanY,
	Pivot
}

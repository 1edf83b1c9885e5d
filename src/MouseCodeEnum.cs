/// <summary>
/// Names a mouse input source: none, the scroll wheel, or the X or Y axis.
/// </summary>
public enum MouseCodeEnum
{
	None,
	ScrollWheel,
	X,
	Y
}

namespace BootyTraps
{
	/// <summary>
	/// The RectTransform and Graphic values an AnimatedProperty can drive.
	/// </summary>
	public enum Property
	{
		AnchoredPositionX,
		AnchoredPositionY,
		RotationX,
		RotationY,
		RotationZ,
		ScaleX,
		ScaleY,
		ScaleZ,
		PivotX,
		PivotY,
		Transparency
	}
}

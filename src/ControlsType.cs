/// <summary>
/// How RotateAround turns: Auto always, Manual only while play is set.
/// </summary>
public enum ControlsType
{
	Auto,
	Manual
}

/// <summary>
/// 数字显示的对齐方式
/// </summary>
public enum NumAlignType
{
	Left,
	Center,
	Right,
}

/// <summary>
/// Two turnplate kinds; as integers, Item is 0 and Gem is 1.
/// </summary>
public enum TurnplateType
{
	Item,
	Gem,
}

/// <summary>
/// Item quality. Item.quality holds it as an int, and CaseItems.typeQuality follows this order.
/// </summary>
public enum QualityType
{
	Normal = 0,
	Unique = 1,
	Rare = 2,
	Epic = 3
}

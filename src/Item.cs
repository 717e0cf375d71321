/// <summary>
/// One item of a case table. The inventory saves these to Units.xml, with count as the stack size.
/// </summary>
[System.Serializable]
public class Item
{
	public int itemID;
	public int spriteID;
	public int quality;
	public int price;
	public int count;
}

using System.Collections.Generic;

/// <summary>
/// The item lists of one case, one list per quality. CaseItems fills it in Awake.
/// </summary>
[System.Serializable]
public class Cases
{
	public Dictionary<QualityType, List<Item>> items = new Dictionary<QualityType, List<Item>>();
}

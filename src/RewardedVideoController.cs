using UnityEngine;

/// <summary>
/// Holds the one coin balance. It is kept in PlayerPrefs so that it outlives a restart.
/// </summary>
public class RewardedVideoController : MonoBehaviour
{
	public static RewardedVideoController Instance;

	public int currency;

	private void Awake()
	{
		Instance = this;
		currency = PlayerPrefs.GetInt("Currency");
	}

	/// <summary>
	/// A negative amount takes coins away.
	/// </summary>
	public void AddCurrency(int amount)
	{
		currency += amount;
		PlayerPrefs.SetInt("Currency", currency);
	}

	/// <summary>
	/// The second argument is accepted as the callers pass it; only the amount changes the balance.
	/// </summary>
	public void AddCurrency(int amount, int type)
	{
		AddCurrency(amount);
	}

	public bool CanBuy(int price)
	{
		return currency >= price;
	}
}

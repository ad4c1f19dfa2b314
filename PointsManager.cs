using UnityEngine;

/// <summary>
/// Coins kept in PlayerPrefs: the total under key, and the part this device earned and spent
/// itself under pendingKey. The cloud save adds up the parts of every device and sets the total.
/// </summary>
public class PointsManager
{
	private string key;
	private string pendingKey;

	public PointsManager(string key, string pendingKey)
	{
		this.key = key;
		this.pendingKey = pendingKey;
	}

	public int GetPoints()
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public void SetPoints(int points)
	{
		PlayerPrefs.SetInt(key, points);
		PlayerPrefs.Save();
	}

	public int GetDevicePoints()
	{
		return PlayerPrefs.GetInt(pendingKey, 0);
	}

	public void AwardPoints(int points)
	{
		addPoints(points);
	}

	// Callers check GetPoints first. The device part may go below 0 when it spends coins earned
	// on another device; the sum over devices stays right.
	public void SpendPoints(int points)
	{
		addPoints(-points);
	}

	private void addPoints(int points)
	{
		PlayerPrefs.SetInt(key, GetPoints() + points);
		PlayerPrefs.SetInt(pendingKey, GetDevicePoints() + points);
		PlayerPrefs.Save();
	}
}

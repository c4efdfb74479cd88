using UnityEngine;

/// <summary>
/// A map instance's clock: the current time in degrees (0–360) and ten ascending thresholds
/// ([1] dawn, [2] morning, [4]-[5] midday, [7] late day, [8] dusk, [0]/[9] night).
/// </summary>
[System.Serializable]
public class ClockSetting
{
	public float _currentTime;
	public float[] _calculatedTime = new float[10];

	[Header("Fog / Light Colors")]
	public Color dayFogColor;
	public Color nightFogColor;
	public Color dayLightColor;
	public Color nightLightColor;

	public void Init_TimeSetting(WorldTime _worldTime)
	{
		if (_worldTime == WorldTime.DAY)
			_currentTime = _calculatedTime[1];
		else if (_worldTime == WorldTime.NIGHT)
			_currentTime = _calculatedTime[8];
	}
}

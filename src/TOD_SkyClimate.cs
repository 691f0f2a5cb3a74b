/*
 * Sets the sky from the game's climate enums: SceneGame calls these on its TOD_Sky when a mission's
 * day time, fog, wind and snow are applied. Fog, wind and snow each have the steps 0, 20, 40, 50,
 * 60, 80 and 100 percent; snow sets the cloud cover, and any condition past those steps is a full
 * cover.
 */
using UnityEngine;

public static class TOD_SkyClimate
{
	private static string debugTitle = "TOD_SkyClimate: ";

	private static float[] steps = { 0f, 0.2f, 0.4f, 0.5f, 0.6f, 0.8f, 1f };

	private static float _Step(int condition)
	{
		return condition < steps.Length ? steps[condition] : 1f;
	}

	public static void _ChangeCycle(this TOD_Sky sky, _DayTime daytime)
	{
		switch (daytime)
		{
			case _DayTime.sunrise:   sky.hour = 6f;  break;
			case _DayTime.morning:   sky.hour = 9f;  break;
			case _DayTime.day:       sky.hour = 12f; break;
			case _DayTime.afternoon: sky.hour = 16f; break;
			case _DayTime.night:     sky.hour = 21f; break;
			case _DayTime.midnight:  sky.hour = 0f;  break;
		}
		DebugManager.Log(debugTitle + "DAY TIME " + daytime + " HOUR " + sky.hour);
	}

	public static void _ChangeFog(this TOD_Sky sky, _FogCondition fog)
	{
		sky.fogginess = _Step((int)fog);
		DebugManager.Log(debugTitle + "FOG " + fog + " FOGGINESS " + sky.fogginess);
	}

	public static void _ChangeWind(this TOD_Sky sky, _WindCondition wind)
	{
		sky.windSpeed = _Step((int)wind);
		DebugManager.Log(debugTitle + "WIND " + wind + " SPEED " + sky.windSpeed);
	}

	public static void _ChangeClouds(this TOD_Sky sky, _ClimateCondition condition)
	{
		sky.cloudCoverage = _Step((int)condition);
		DebugManager.Log(debugTitle + "CLIMATE " + condition + " CLOUDS " + sky.cloudCoverage);
	}
}

using System;

/// <summary>
/// The game's clock; daily bonus, review reminders and run records all read the time here.
/// </summary>
public static class TimeManager {
	
	public static DateTime GetCurrentDateTime() {
		return DateTime.Now;
	}
	
	/// <summary>
	/// The time the given number of seconds from now; negative seconds give a time already past.
	/// </summary>
	public static DateTime GetTargetDateTime(int seconds) {
		return GetCurrentDateTime().AddSeconds(seconds);
	}
	
	/// <summary>
	/// Seconds left until the target; zero or less once it has passed.
	/// </summary>
	public static double GetRemainingTime(DateTime target) {
		return (target - GetCurrentDateTime()).TotalSeconds;
	}
}

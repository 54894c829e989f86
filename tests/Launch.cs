using System.IO;
using System.Linq;
using UnityEngine;

// Starts the example program as a player would and types its commands.
public static class Launch
{
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests.prefs");

	/// <summary>A launch with no saved preferences: the first launch.</summary>
	public static string First()
	{
		File.Delete(prefsFile);
		Host.Start(prefsFile);
		return Host.Do("wait 1");
	}

	/// <summary>
	/// A later launch, after the first tutorial: the free weapons unlocked, FirstBoot 0, and the
	/// given "key type value" prefs (type i, f or s); then past the 10 s splash.
	/// </summary>
	public static string Later(params string[] prefs)
	{
		string[] start = { "FirstBoot i 0", "WeaponShopTutorial i 0", "PREFS_WEAPON_USP45 s Unlocked",
			"PREFS_WEAPON_P228 s Unlocked", "PREFS_WEAPON_MP5 s Unlocked", "PREFS_WEAPON_FAMAS s Unlocked",
			"PREFS_WEAPON_M3 s Unlocked", "PREFS_WEAPON_SCOUT s Unlocked" };
		File.WriteAllLines(prefsFile, start.Concat(prefs).Select(p => string.Join("\t", p.Split(' ', 3))));
		Host.Start(prefsFile);
		return Host.Do("wait 11");
	}

	/// <summary>The next launch, from what the last one saved on quit.</summary>
	public static string Again()
	{
		Host.Start(prefsFile);
		return Host.Do("wait 11");
	}

	public static string Do(params string[] commands)
	{
		return string.Concat(commands.Select(Host.Do));
	}
}

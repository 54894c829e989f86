// Stands in for the Unity player's input (not part of the game): taps, typing, sliders, touch axes and
// the on-screen keyboard, delivered as text commands, and a plain printout of what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ControlFreak2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class Host
{
	static string prefsFile;

	/// <summary>
	/// A fresh launch: the engine and the server emptied, the game's static settings back to their
	/// start values, PlayerPrefs read from the file, then the menu scene (index 0) loaded.
	/// </summary>
	public static void Start(string prefsPath)
	{
		prefsFile = prefsPath;
		Engine.Reset();
		PhotonServer.Reset();
		Screen.SetResolution(1920, 1080, true);
		typeof(GameSettings).TypeInitializer.Invoke(null, null);
		PlayerPrefs.DeleteAll();
		if (prefsFile != null)
			PlayerPrefs.LoadFromFile(prefsFile);
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Step();
	}

	public static string Do(string line)
	{
		StringBuilder output = new StringBuilder();
		TextWriter console = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(captured);
		try
		{
			Run(line.TrimStart(), output);
		}
		catch (Exception e)
		{
			output.Append("Error: " + (e.InnerException ?? e).Message + "\n");
		}
		finally
		{
			Console.SetOut(console);
		}
		return "> " + line + "\n" + captured.ToString() + output.ToString();
	}

	static void Run(string line, StringBuilder output)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string[] parts = line.Split(' ', 4);
		string rest = parts.Length > 3 ? parts[3] : string.Empty;
		switch (words[0])
		{
			case "wait":
				Engine.Run(Number(words[1]));
				return;
			case "show":
				Show(output);
				return;
			case "prefs":
				foreach (var pref in PlayerPrefs.All.OrderBy(p => p.Key))
					output.Append(pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture) + "\n");
				return;
			case "quit":
				if (prefsFile != null)
					PlayerPrefs.SaveToFile(prefsFile);
				return;
			case "call":
				Call(words[1], words[2], words.Skip(3).ToArray());
				break;
			case "type":
				InputField input = (InputField)Field(words[1], words[2]);
				input.text = rest;
				input.onValueChanged.Invoke(rest);
				input.onEndEdit.Invoke(rest);
				break;
			case "slider":
				((Slider)Field(words[1], words[2])).value = Number(words[3]);
				break;
			case "keyboard":
				TouchScreenKeyboard.current.Finish(line.Length > 9 ? line.Substring(9) : string.Empty);
				break;
			case "axis":
				CF2Input.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words[words.Length - 1]));
				break;
			case "swipe":
				Swipe(Number(words[1]));
				break;
			case "room":
				AddRoom(words);
				break;
			case "server":
				PhotonServer.reachable = words[1] == "up";
				break;
			case "team":
				(PhotonNetwork.playerList.FirstOrDefault(p => p.NickName == words[1]) ?? PhotonServer.AddPlayer(PhotonNetwork.room, words[1]))
					.SetCustomProperties(new Hashtable { { "Team", int.Parse(words[2]) } });
				break;
			case "spawn":
				SpawnOther(words[1], Number(words[2]));
				break;
			case "shoot":
				ShootUs(words[1], words[2]);
				break;
			default:
				output.Append("unknown command\n");
				return;
		}
		Engine.Step();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static Component Find(string typeName)
	{
		Type type = typeof(MainMenu).Assembly.GetType(typeName) ?? typeof(GameObject).Assembly.GetTypes().First(t => t.Name == typeName);
		Component found = (Component)UnityEngine.Object.FindObjectOfType(type);
		if (found == null)
			throw new InvalidOperationException("no live " + typeName);
		return found;
	}

	static object Field(string typeName, string fieldName)
	{
		Component component = Find(typeName);
		return component.GetType().GetField(fieldName).GetValue(component);
	}

	/// <summary>
	/// The tap on a button wired to TYPE.METHOD: the first live component of that type, with the
	/// arguments converted to the method's parameter types.
	/// </summary>
	static void Call(string typeName, string methodName, string[] args)
	{
		Component target = Find(typeName);
		MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
		}
		method.Invoke(target, values);
	}

	static void Swipe(float dx)
	{
		WeaponSwipe swipe = (WeaponSwipe)Find("WeaponSwipe");
		PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(500, 300) };
		swipe.OnPointerDown(data);
		swipe.OnBeginDrag(data);
		swipe.OnDrag(data);
		data.position = new Vector2(500 + dx, 300);
		swipe.OnDrag(data);
		swipe.OnEndDrag(data);
		swipe.OnPointerUp(data);
	}

	/// <summary>room NAME MAP MODE SPEC PLAYERS MAX [KILLLIMIT]: another player's room on the server.</summary>
	static void AddRoom(string[] words)
	{
		Hashtable props = new Hashtable { { "MapName", words[2] }, { "GameMode", words[3] }, { "SpecMode", words[4] },
			{ "RoundDuration", (float)Scenes.RoundDuration(words[3]) } };
		if (words.Length > 7)
			props["KillLimit"] = int.Parse(words[7]);
		PhotonServer.AddRoom(words[1], props, int.Parse(words[5]), int.Parse(words[6]));
	}

	/// <summary>
	/// spawn PLAYER DISTANCE: that player's client puts their body DISTANCE ahead of our player's
	/// camera, facing us, and removes their earlier body.
	/// </summary>
	static void SpawnOther(string nickName, float distance)
	{
		PhotonPlayer other = PhotonNetwork.playerList.First(p => p.NickName == nickName);
		PlayerNetwork old = Body(other);
		if (old != null)
			PhotonNetwork.Destroy(old.gameObject);
		Transform camera = RoomController.Instance.ourPlayer.GetComponent<FPSController>().playerCamera;
		Vector3 ahead = camera.forward;
		ahead.y = 0;
		Vector3 position = RoomController.Instance.ourPlayer.transform.position + ahead.normalized * distance;
		PhotonNetwork.InstantiateFor(other, RoomController.Instance.playerPrefab.name, position, Quaternion.LookRotation(-ahead));
	}

	/// <summary>shoot PLAYER WEAPON: that player's shot with that weapon of theirs hits our player.</summary>
	static void ShootUs(string nickName, string weaponName)
	{
		PhotonPlayer other = PhotonNetwork.playerList.First(p => p.NickName == nickName);
		PlayerNetwork body = Body(other);
		FPSWeapon weapon = body.GetComponentsInChildren<FPSWeapon>(true).First(w => w.weaponName == weaponName);
		RoomController.Instance.ourPlayer.photonView.RPCFrom(other, "TakeDamage", weapon.wSettings.damage, false, weaponName, body.transform.position);
	}

	static PlayerNetwork Body(PhotonPlayer owner)
	{
		return UnityEngine.Object.FindObjectsOfType<PlayerNetwork>().FirstOrDefault(p => p.photonView.owner == owner);
	}

	/// <summary>Active panels, then the texts of active Text and InputField objects and the buttons that are not interactable.</summary>
	static void Show(StringBuilder output)
	{
		foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
			Show(root.transform, output);
	}

	static void Show(Transform node, StringBuilder output)
	{
		string path = (node.parent != null ? node.parent.name + "/" : string.Empty) + node.name;
		if (node.name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0 && node.GetComponent<Button>() == null)
			output.Append("[" + path + "]\n");
		Text text = node.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			output.Append(path + ": " + text.text.Replace("\n", "\\n") + "\n");
		Button button = node.GetComponent<Button>();
		if (button != null && !button.interactable)
			output.Append(path + " (not interactable)\n");
		InputField input = node.GetComponent<InputField>();
		if (input != null && input.text != string.Empty)
			output.Append(path + " (input): " + input.text + "\n");
		foreach (Transform child in node)
			if (child.gameObject.activeSelf)
				Show(child, output);
	}
}

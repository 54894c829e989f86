/*
 * Holds the translated UI strings behind one lazily created object. Each property passes a term
 * key spelled the same as the property itself to I2's LocalizationManager.GetTranslation and
 * returns the result. Nothing is stored between reads, so the language chosen at the moment of the
 * read decides the text. Callers reach the strings through Instance, which builds the object on
 * first use.
 */
using UnityEngine;
using I2.Loc;

/// <summary>
/// Translated UI strings; each property reads its term from the language source
/// (Resources/I2Languages.csv) in the current language.
/// </summary>
public class LocalizationStrings {

	/// <summary>
	/// Stays null until Instance is first read.
	/// </summary>
	static LocalizationStrings instance;
	/// <summary>
	/// The first read creates the object and every later read returns that same object; it has no
	/// fields to fill, so creating it costs nothing.
	/// </summary>
	public static LocalizationStrings Instance{ get{ if (instance == null) instance = new LocalizationStrings (); return instance; } }

	//Menu
	public string SearchRoomPleaseWait{ get{ return LocalizationManager.GetTranslation ("SearchRoomPleaseWait"); } }
	/// <summary>
	/// A Text set from one of these properties keeps that language until it is set again, because a
	/// read returns a plain string and does not follow later language changes.
	/// </summary>
	public string ConnectingPleaseWait{ get{ return LocalizationManager.GetTranslation ("ConnectingPleaseWait"); } }
	public string UnableConnectToServer{ get{ return LocalizationManager.GetTranslation ("UnableConnectToServer"); } }
	public string ConnectionProblemTryAgain{ get{ return LocalizationManager.GetTranslation ("ConnectionProblemTryAgain"); } }
	public string Refreshing{ get{ return LocalizationManager.GetTranslation ("Refreshing"); } }
	public string NoRoomsCreated{ get{ return LocalizationManager.GetTranslation ("NoRoomsCreated"); } }
	public string RoomWasNotFoundByName{ get{ return LocalizationManager.GetTranslation ("RoomWasNotFoundByName"); } }
	public string RoomFoundButFull{ get{ return LocalizationManager.GetTranslation ("RoomFoundButFull"); } }
	public string Unlocked{ get{ return LocalizationManager.GetTranslation ("Unlocked"); } }

	//Room
	public string Equipped{ get{ return LocalizationManager.GetTranslation ("Equipped"); } }
	public string UnlockAtMainMenu{ get{ return LocalizationManager.GetTranslation ("UnlockAtMainMenu"); } }
	public string Free{ get{ return LocalizationManager.GetTranslation ("Free"); } }
	public string Draw{ get{ return LocalizationManager.GetTranslation ("Draw"); } }
	public string NoWinningPlayer{ get{ return LocalizationManager.GetTranslation ("NoWinningPlayer"); } }
	public string Won{ get{ return LocalizationManager.GetTranslation ("Won"); } }
	public string Kill{ get{ return LocalizationManager.GetTranslation ("Kill"); } }
	public string TeamsChangedLocation{ get{ return LocalizationManager.GetTranslation ("TeamsChangedLocation"); } }
	public string YouHaveABomb{ get{ return LocalizationManager.GetTranslation ("YouHaveABomb"); } }
	public string BombPlanted{ get{ return LocalizationManager.GetTranslation ("BombPlanted"); } }
	public string BombDefused{ get{ return LocalizationManager.GetTranslation ("BombDefused"); } }

	//Tutorial
	public string TutorialLookAround{ get{ return LocalizationManager.GetTranslation ("TutorialLookAround"); } }
	/// <summary>
	/// The tutorial terms are read one at a time as each step starts, so each step shows in the
	/// language current at that moment.
	/// </summary>
	public string TutorialMove{ get{ return LocalizationManager.GetTranslation ("TutorialMove"); } }
	public string TutorialBuy{ get{ return LocalizationManager.GetTranslation ("TutorialBuy"); } }
	public string TutorialFirePistol{ get{ return LocalizationManager.GetTranslation ("TutorialFirePistol"); } }
	public string TutorialReload{ get{ return LocalizationManager.GetTranslation ("TutorialReload"); } }
	public string TutorialSwipe{ get{ return LocalizationManager.GetTranslation ("TutorialSwipe"); } }
	public string TutorialJump{ get{ return LocalizationManager.GetTranslation ("TutorialJump"); } }
	public string TutorialCrouch{ get{ return LocalizationManager.GetTranslation ("TutorialCrouch"); } }
	public string TutorialDefuse{ get{ return LocalizationManager.GetTranslation ("TutorialDefuse"); } }
	public string TutorialCompleted{ get{ return LocalizationManager.GetTranslation ("TutorialCompleted"); } }
}

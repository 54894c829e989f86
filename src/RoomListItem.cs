using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the room list; its join button joins the room by name.
/// </summary>
public class RoomListItem : MonoBehaviour {

	public Text roomNameText, gameModeText, playersText, mapText, pingText;
	public Button joinButton;

	public void SetRoomNameText(string text){
		roomNameText.text = text;
	}

	public void SetGameModeText(string text){
		gameModeText.text = text;
	}

	public void SetPlayersText(string text){
		playersText.text = text;
	}

	public void SetMapText(string text){
		mapText.text = text;
	}

	public void SetPingText(string text){
		pingText.text = text;
	}

	public void DeactivateJoinButton(){
		joinButton.interactable = false;
	}

	public void Click_JoinRoom(){
		MainMenu.Instance.Click_RoomListItem_JoinRoom (roomNameText.text);
	}
}

/*
 * Shows the screen size, then on click connects to Photon if needed and joins or creates a hidden
 * free-for-all test room. Click_TestMode calls PrepareTestRoom, which shows the loading panel,
 * stops running coroutines and starts JoinTestRoom with fixed room settings. JoinTestRoom polls
 * once per frame until connected. It then waits half a second, sets the player name and start
 * money, and calls JoinOrCreateRoom with room properties and lobby keys.
 */
using System.Collections;
using UnityEngine;
using Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class TestMainMenu : Photon.MonoBehaviour
{
    public Text Text_Width;
    public Text Text_Height;

    private string networkVersion;
    
    private void Awake()
    {
        // Concatenating with string.Empty turns the int pixel size into text.
        Text_Width.text = Screen.width + string.Empty;
        Text_Height.text = Screen.height + string.Empty;
    }

    private void Start()
    {
        // JoinTestRoom passes this value to ConnectUsingSettings.
        networkVersion = "v2.7.7";
    }
    
    public void Click_TestMode()
    {
        PrepareTestRoom();
    }
    
    // Event listener for click on Test Room Button
    private void PrepareTestRoom()
    {
        MainMenu.Instance.UI.SetText_LoadingInfo(LocalizationStrings.Instance.SearchRoomPleaseWait);
        MainMenu.Instance.UI.ActivatePanel(MainMenuUI.Panel.Loading);
        // Stops a JoinTestRoom coroutine from an earlier click that is still polling, so only one
        // join loop runs.
        StopAllCoroutines();

        string testRoomName = "Model Test Room";
        string testRoomMapName = "WeaponTestScene";
        // Becomes MaxPlayers through a byte cast, so it must stay within 0 to 255.
        int testRoomMaxPlayers = 20;
        string testRoomGameMode = _GameMode.FFA.ToString();
        string testRoomSpecMode = "OPEN";
        int testRoomKillLimit = 100;
        // Evaluates to 30 × 60 × 10 = 18000 and is stored as the RoundDuration room property.
        float roundDuration = (30f * 60) * 10;

        Debug.Log("Test Room Created.");
        StartCoroutine(JoinTestRoom(testRoomName, testRoomMapName, testRoomMaxPlayers, testRoomGameMode, testRoomSpecMode, roundDuration, testRoomKillLimit));
    }
    
    // Joins the newly or existing room
    private IEnumerator JoinTestRoom(string newRoomName, string newMapName, int newMaxPlayers, string newGameMode, string newSpecMode, float roundDuration, int newKillLimit)
    {
        while (!PhotonNetwork.connected)
        {
            // Connects only when the state is none of these four, for example Disconnected. A
            // connect already in progress is not restarted on every frame of the loop.
            if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication &&
                PhotonNetwork.connectionState != ConnectionState.Connecting &&
                PhotonNetwork.connectionState != ConnectionState.Disconnecting &&
                PhotonNetwork.connectionState != ConnectionState.Connected)
            {
                PhotonNetwork.ConnectUsingSettings(networkVersion);
            }

            yield return null;
        }

        // Connection is checked again after this pause, because it can drop during the wait.
        yield return new WaitForSeconds(0.5f);

        // Set the player name
        PhotonNetwork.playerName = PlayerProfile.Instance.Name;
        // Written to PlayerPrefs before the room is joined.
        PlayerPrefs.SetInt("StartMoney", 999999);

        if (PhotonNetwork.connected)
        {
            Hashtable _roomProps = new Hashtable { { "MapName", newMapName }, { "GameMode", newGameMode }, { "SpecMode", newSpecMode }, { 
                "RoundDuration", roundDuration} };
            if (newKillLimit > 0)
                _roomProps.Add("KillLimit", newKillLimit);
            
            // The length matches the keys put into _roomProps, so every lobby key exists as a room
            // property. With a kill limit of 100 it is 5, and with 0 it is 4 and KillLimit is left
            // out.
            string[] roomPropsInLobby = new string[newKillLimit > 0 ? 5 : 4];
            roomPropsInLobby[0] = "MapName";
            roomPropsInLobby[1] = "GameMode";
            roomPropsInLobby[2] = "SpecMode";
            roomPropsInLobby[3] = "RoundDuration";
            if (newKillLimit > 0)
                roomPropsInLobby[4] = "KillLimit";
            
            // Join/Create the room
            PhotonNetwork.JoinOrCreateRoom(newRoomName,
                new RoomOptions()
                {
                    CleanupCacheOnLeave = true,
                    IsOpen = true,
                    IsVisible = false,
                    MaxPlayers = (byte) newMaxPlayers,
                    CustomRoomProperties = _roomProps,
                    CustomRoomPropertiesForLobby = roomPropsInLobby
                }, null);
        }
        else
        {
            // If any wrong with Photon Server of connection is lost then display the following message.
            MainMenu.Instance.UI.SetText_LoadingInfo(LocalizationStrings.Instance.ConnectingPleaseWait, Color.red);
            
            // The coroutine ends here without retrying, so the player must click again.
            yield return null;
        }
    
    }
}

/*
 * Drives the in-room team selection and scoreboard panels for a Photon room, reading the player
 * lists and mode from the RoomController singleton cached in Start. Start shows the team picker in
 * team modes, or in FFA respawns the player on team 1 after three seconds. Opening the scoreboard,
 * from a button or at round end, fills the rows once and sets a flag. Update then keeps the rows
 * and room header in sync every frame until the panel closes. The round-end path also closes the
 * scoreboard after a delay and pays out the round reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Scoreboard : MonoBehaviour
{
    #region Inspector Variables

    public GameObject teamSelectPanel;
    public GameObject scoreBoardPanel;

    public GameObject scoreboardPanel_Counters;
    public GameObject scoreboardPanel_Terrorists;
    public GameObject scoreboardPanel_FFA;
    public GameObject scoreboardPanel_ExitButton;

    public GameObject scrListItemPrefab;

    public Button teamSelect_CounterButton;
    public Button teamSelect_TeroristButton;

    public RectTransform scrCountersListParent;
    public RectTransform scrTeroristListParent;
    public RectTransform scrFFAPlayerListParent;

    public Text scrHeaderInfoText;

    #endregion

    #region Private Variables
    
    /// <summary>
    /// Set when either team button is pressed; nothing here clears it again.
    /// </summary>
    [HideInInspector]
    public bool teamSelected = false;

    /// <summary>
    /// These flags gate the per-frame polling in Update: each is set when its panel opens and
    /// cleared when it closes.
    /// </summary>
    bool scoreboardPanelIsOpen = false;
    bool teamSelectPanelIsOpen = false;
    
    /// <summary>
    /// Cached in Start, so every other method assumes Start has already run.
    /// </summary>
    RoomController rc;

    #endregion


    #region Build in Methods

    void Start()
    {
        rc = RoomController.Instance;
        // The header shows the room name, current player count and capacity, e.g. "Arena - 3 / 8".
        scrHeaderInfoText.text = PhotonNetwork.room.Name + " - " + PhotonNetwork.room.PlayerCount.ToString() + " / " + PhotonNetwork.room.MaxPlayers.ToString();
        
        // Team modes wait for the player to pick a side, while FFA has no sides, so its join is
        // scheduled automatically.
        if(GameSettings.currentGameMode.gameMode != _GameMode.FFA)
        {
            ShowTeamSelectPanel();
        }
        else
        {
            // Invoke finds the method by its name string, so renaming FFA_JoinGame would silently
            // stop this call.
            Invoke("FFA_JoinGame", 3);
        }
    }

    /// <summary>
    /// Both panels are polled every frame while open rather than refreshed on events.
    /// </summary>
    void Update ()
    {
        if (scoreboardPanelIsOpen)
        {
            UpdateScoreboardPlayers();
        }

        if (teamSelectPanelIsOpen)
        {
            UpdateTeamSelectButtons();
        }
    }
    #endregion


    #region Button Events

    public void ShowRoundEndScoreboardAndRewardPanel()
    {
        // Round-end view: the panel is shifted 80 units down and has no exit button; the timed
        // call below closes it instead.
        scoreBoardPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, -80f, 0);
        scoreboardPanel_ExitButton.SetActive(false);
        scoreBoardPanel.SetActive(true);
        scoreboardPanelIsOpen = true;
        // Player lists are refreshed before rows are built so the first listing matches the
        // current room.
        rc.RefreshPlayerList();

        // Team modes show the two team columns; FFA shows a single list built from teamAPlayers.
        scoreboardPanel_Counters.          SetActive(rc.currentGameMode.gameMode != _GameMode.FFA);
        scoreboardPanel_Terrorists.        SetActive(rc.currentGameMode.gameMode != _GameMode.FFA);
        scoreboardPanel_FFA.               SetActive(rc.currentGameMode.gameMode == _GameMode.FFA);

        if (rc.currentGameMode.gameMode != _GameMode.FFA)
        {
            ListTeamPlayers(rc.teamAPlayers, scrCountersListParent);
            ListTeamPlayers(rc.teamBPlayers, scrTeroristListParent);
        }
        else
        {
            ListTeamPlayers(rc.teamAPlayers, scrFFAPlayerListParent);
        }

        // Fires after half of rc.roundWaitTime seconds, e.g. 5 seconds for a wait time of 10. Like
        // the call in Start, it is looked up by name.
        Invoke("ShowRewardPanel_CloseScoreboard", rc.roundWaitTime / 2);
    }

    /// <summary>
    /// The reward is added to the profile before totalRewardCash is zeroed, so each call pays the
    /// accumulated amount once.
    /// </summary>
    void ShowRewardPanel_CloseScoreboard()
    {
        Close_ScoreboardPanel();
        rc.ru.SetRewardPanel(true);
        PlayerProfile.Instance.AddCash(rc.totalRewardCash);
        SoundManager.Instance.PlayCashRegisterSound();
        rc.totalRewardCash = 0;
    }

    public void Close_ScoreboardPanel()
    {
        scoreboardPanelIsOpen = false;
        scoreBoardPanel.SetActive(false);
    }

    /// <summary>
    /// Appends one row per player and does not remove existing rows. Each row shows the nickname
    /// and the Kills, Deaths and Ping custom properties as text, and the row object is renamed to
    /// the nickname. An empty list adds nothing.
    /// </summary>
    void ListTeamPlayers(List<PhotonPlayer> teamTmp, RectTransform parentRect)
    {
        if (teamTmp.Count > 0)
        {
            for (int i = 0; i < teamTmp.Count; i++)
            {
                GameObject scrListItemTMP = Instantiate(scrListItemPrefab, parentRect);
                scrListItemTMP.GetComponent<ScoreboardListItem>().SetPlayerNameText(teamTmp[i].NickName);
                scrListItemTMP.GetComponent<ScoreboardListItem>().SetKillText(teamTmp[i].CustomProperties["Kills"].ToString());
                scrListItemTMP.GetComponent<ScoreboardListItem>().SetDeathsText(teamTmp[i].CustomProperties["Deaths"].ToString());
                scrListItemTMP.GetComponent<ScoreboardListItem>().SetPingText(teamTmp[i].CustomProperties["Ping"].ToString());
                scrListItemTMP.name = teamTmp[i].NickName;
            }
        }
    }

    /// <summary>
    /// Runs every frame while the scoreboard is open. For each list, if the row count differs from
    /// the player count, all rows are destroyed and rebuilt. Otherwise row i is overwritten in
    /// place with player i's values, which relies on the rows staying in list order.
    /// </summary>
    void UpdateScoreboardPlayers()
    {
        if (rc.currentGameMode.gameMode != _GameMode.FFA)
        {
            #region Update Team A

            if (scrCountersListParent.childCount != rc.teamAPlayers.Count)
            {
                // Destroy is deferred to the end of the frame, so the old rows still count as
                // children until then. The next Update sees only the new rows and takes the
                // in-place path.
                for (int i = 0; i < scrCountersListParent.childCount; i++)
                {
                    Destroy(scrCountersListParent.GetChild(i).gameObject);
                }
                ListTeamPlayers(rc.teamAPlayers, scrCountersListParent);
            }
            else
            {
                if (rc.teamAPlayers.Count > 0)
                {
                    for (int i = 0; i < rc.teamAPlayers.Count; i++)
                    {
                        scrCountersListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetPlayerNameText(rc.teamAPlayers[i].NickName);
                        scrCountersListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetKillText(rc.teamAPlayers[i].CustomProperties["Kills"].ToString());
                        scrCountersListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetDeathsText(rc.teamAPlayers[i].CustomProperties["Deaths"].ToString());
                        scrCountersListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetPingText(rc.teamAPlayers[i].CustomProperties["Ping"].ToString());
                    }
                }
            }
            #endregion


            #region Update Team B

            // Same rebuild-or-update rule for the terrorist list, driven by teamBPlayers.
            if (scrTeroristListParent.childCount != rc.teamBPlayers.Count)
            {
                for (int i = 0; i < scrTeroristListParent.childCount; i++)
                {
                    Destroy(scrTeroristListParent.GetChild(i).gameObject);
                }
                ListTeamPlayers(rc.teamBPlayers, scrTeroristListParent);
            }
            else
            {
                if (rc.teamBPlayers.Count > 0)
                {
                    for (int i = 0; i < rc.teamBPlayers.Count; i++)
                    {
                        scrTeroristListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetPlayerNameText(rc.teamBPlayers[i].NickName);
                        scrTeroristListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetKillText(rc.teamBPlayers[i].CustomProperties["Kills"].ToString());
                        scrTeroristListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetDeathsText(rc.teamBPlayers[i].CustomProperties["Deaths"].ToString());
                        scrTeroristListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetPingText(rc.teamBPlayers[i].CustomProperties["Ping"].ToString());
                    }
                }
            }
            #endregion
        }
        else
        {
            #region Update FFA

            // FFA uses a single list, also taken from teamAPlayers.
            if (scrFFAPlayerListParent.childCount != rc.teamAPlayers.Count)
            {
                for (int i = 0; i < scrFFAPlayerListParent.childCount; i++)
                {
                    Destroy(scrFFAPlayerListParent.GetChild(i).gameObject);
                }
                ListTeamPlayers(rc.teamAPlayers, scrFFAPlayerListParent);
            }
            else
            {
                if (rc.teamAPlayers.Count > 0)
                {
                    for (int i = 0; i < rc.teamAPlayers.Count; i++)
                    {
                        scrFFAPlayerListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetPlayerNameText(rc.teamAPlayers[i].NickName);
                        scrFFAPlayerListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetKillText(rc.teamAPlayers[i].CustomProperties["Kills"].ToString());
                        scrFFAPlayerListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetDeathsText(rc.teamAPlayers[i].CustomProperties["Deaths"].ToString());
                        scrFFAPlayerListParent.GetChild(i).GetComponent<ScoreboardListItem>().SetPingText(rc.teamAPlayers[i].CustomProperties["Ping"].ToString());
                    }
                }
            }
            #endregion
        }
        //Updating Header Info Text
        scrHeaderInfoText.text = PhotonNetwork.room.Name + " - " + PhotonNetwork.room.PlayerCount.ToString() + " / " + PhotonNetwork.room.MaxPlayers.ToString();
    }

    /// <summary>
    /// Manual scoreboard view: the panel sits at its normal position with the exit button shown.
    /// There is no timed close or reward, so it stays open until Close_ScoreboardPanel.
    /// </summary>
    public void Click_RoundScoresPanel()
    {
        scoreBoardPanel.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        scoreboardPanel_ExitButton.SetActive(true);
        scoreBoardPanel.SetActive(true);
        scoreboardPanelIsOpen = true;
        rc.RefreshPlayerList();

        scoreboardPanel_Counters.          SetActive(rc.currentGameMode.gameMode != _GameMode.FFA);
        scoreboardPanel_Terrorists.        SetActive(rc.currentGameMode.gameMode != _GameMode.FFA);
        scoreboardPanel_FFA.               SetActive(rc.currentGameMode.gameMode == _GameMode.FFA);

        if (rc.currentGameMode.gameMode != _GameMode.FFA)
        {
            ListTeamPlayers(rc.teamAPlayers, scrCountersListParent);
            ListTeamPlayers(rc.teamBPlayers, scrTeroristListParent);
        }
        else
        {
            ListTeamPlayers(rc.teamAPlayers, scrFFAPlayerListParent);
        }
    }

    #endregion

    /// <summary>
    /// Joins with the same call the counter-team button makes, using team 1.
    /// </summary>
    void FFA_JoinGame()
    {
        rc.PrepareRespawn(1, true, false);
    }


    #region Team Select

    /// <summary>
    /// Opening the panel also starts the per-frame button refresh in Update.
    /// </summary>
    public void ShowTeamSelectPanel()
    {
        teamSelectPanelIsOpen = true;
        teamSelectPanel.SetActive(true);
    }

    void UpdateTeamSelectButtons()
    {
        // Each button is enabled only while RoomController reports that team as selectable, so a
        // side can become unavailable while the panel is open.
        if (rc.currentGameMode.gameMode != _GameMode.FFA)
        {
            teamSelect_CounterButton.interactable = rc.IsCounterTeamSelectable();
            teamSelect_TeroristButton.interactable = rc.IsTerroristTeamSelectable();
        }
    }

    /// <summary>
    /// The counter side is team 1 and the terrorist side is team 2 in PrepareRespawn. Both handlers
    /// close the panel, which also stops the button polling.
    /// </summary>
    public void Click_TeamSelect_Counter()
    {
        SoundManager.Instance.PlayClickSound();
        rc.PrepareRespawn(1, true, false);
        teamSelectPanel.SetActive(false);
        teamSelectPanelIsOpen = false;
        teamSelected = true;
    }

    public void Click_TeamSelect_Terorist()
    {
        SoundManager.Instance.PlayClickSound();
        rc.PrepareRespawn(2, true, false);
        teamSelectPanel.SetActive(false);
        teamSelectPanelIsOpen = false;
        teamSelected = true;
    }

    #endregion
}

/*
 * One scoreboard row: four setters each write a string into their own Text field. Scoreboard
 * instantiates rows from a prefab and calls these setters when building or refreshing them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardListItem : MonoBehaviour
{
    #region Inspector Variables

    public Text playerNameText;
    public Text killText;
    public Text deathsText;
    public Text pingText;

    #endregion


    #region Public Methods
    public void SetPlayerNameText(string text)
    {
        playerNameText.text = text;
    }

    public void SetKillText(string text)
    {
        killText.text = text;
    }

    public void SetDeathsText(string text)
    {
        deathsText.text = text;
    }

    public void SetPingText(string text)
    {
        pingText.text = text;
    }

    #endregion
}

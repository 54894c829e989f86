using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Caps the chat/action list and the kill list by feedListItemLimit, and sends chat to every player
/// through a Photon RPC.
/// </summary>
public class MultiplayerChat : Photon.MonoBehaviour {

    TouchScreenKeyboard keyboard;

    bool triedToShowAd;
    bool keyboardIsOpen;

    public enum ChatState
    {
        None,
        Public,
        Team
    }
    [HideInInspector]
    public ChatState chatState;

    public int feedListItemLimit = 5;

    public RectTransform killFeedListParent;
    public RectTransform chatActionFeedListParent;
    public GameObject killFeedPrefab;
    public GameObject actionFeedPrefab;
    public GameObject chatFeedPrefab;

    int messageCharacterLimit = 20;

    string chatInput = string.Empty;

    
    private void Update()
    {
        // Polled each frame until the keyboard reports done or canceled.
        if (keyboardIsOpen)
        {
            //If keyboard is closed
            if (keyboard.done || keyboard.wasCanceled)
            {
                //Get the text if we do not enter the chat state "None" and the keyboard was not canceled.
                if (chatState != ChatState.None && !keyboard.wasCanceled)
                {
                    //Ignore empty messages
                    if (keyboard.text != string.Empty)
                    {
                        // With the limit of 20, a 50-character message gets a newline at index 20,
                        // making 51 characters. The cap below then keeps 40: 20 characters, the
                        // newline and 19 more.
                        if (keyboard.text.Length > messageCharacterLimit)
                        {
                            //Add a newline into the message to make it fit into the message box.
                            chatInput = keyboard.text.Insert(messageCharacterLimit, "\n");
                        }
                        else
                        {
                            chatInput = keyboard.text;
                        }

                        //Apply character limit
                        chatInput = chatInput.Substring(0, chatInput.Length > messageCharacterLimit * 2 ? messageCharacterLimit * 2 : chatInput.Length);

                        //Send the chatting
                        SendChat(PhotonNetwork.playerName, chatInput, RoomController.Instance.ourTeam, false);
                    }
                }

                //In all cases we have to set the state to "None"
                StartCoroutine(ClearChat());
                // Both must be reset together, since Click_ChatButton opens the keyboard only when
                // it is closed and the state is None.
                chatState = ChatState.None;
                keyboardIsOpen = false;
            }

        }
    }

    public void AddActionFeed(string leftText, string middleText, string rightText, Color leftColorTmp, Color rightColorTmp)
    {
        //Delete old feed
        if (chatActionFeedListParent.childCount > feedListItemLimit)
        {
            // New action and chat items go first, so the oldest is at the last index. With the
            // default limit of 5, removal starts only once 6 items exist.
            DeleteFeed(chatActionFeedListParent, chatActionFeedListParent.childCount - 1);
        }

        //Instantiate new feed
        GameObject newActionFeed = Instantiate(actionFeedPrefab, chatActionFeedListParent);
        newActionFeed.transform.SetAsFirstSibling();

        //Set Texts and Colors
        if (leftText != string.Empty)
        {
            newActionFeed.GetComponent<ActionFeed>().SetLeftText(leftText);
        }
        if (middleText != string.Empty)
        {
            newActionFeed.GetComponent<ActionFeed>().SetMiddleText(middleText);
        }
        if (rightText != string.Empty)
        {
            newActionFeed.GetComponent<ActionFeed>().SetRightText(rightText, rightColorTmp);
        }
    }
    public void AddKillFeed(string leftText, string middleText, string rightText, Color leftColorTmp, Color rightColorTmp)
    {
        //Delete old kill feed
        if (killFeedListParent.childCount > feedListItemLimit)
        {
            // Kill items are added at the end, so the oldest is at index 0.
            DeleteFeed(killFeedListParent, 0);
        }

        //Instantiate new feed
        GameObject newKillFeed = Instantiate(killFeedPrefab, killFeedListParent);

        //Set Texts and Colors
        if (leftText != string.Empty)
        {
            newKillFeed.GetComponent<KillFeed>().SetKillerNameText(leftText, leftColorTmp);
        }
        if (rightText != string.Empty)
        {
            newKillFeed.GetComponent<KillFeed>().SetVictimNameText(rightText, rightColorTmp);
        }
        if (middleText != string.Empty)
        {
            newKillFeed.GetComponent<KillFeed>().SetWeaponImage(middleText);
            // A weapon name ending in "Hd" turns the headshot icon on.
            if (middleText.Substring(middleText.Length - 2) == "Hd")
            {
                newKillFeed.GetComponent<KillFeed>().SetHeadshotImage(true);
            }
            else
            {
                newKillFeed.GetComponent<KillFeed>().SetHeadshotImage(false);
            }
        }
    }
    public void AddChatFeed(string senderName, Color senderTeamColor, string text)
    {
        //Delete old feed
        if (chatActionFeedListParent.childCount > feedListItemLimit)
        {
            DeleteFeed(chatActionFeedListParent, chatActionFeedListParent.childCount - 1);
        }


        //Instantiate new feed
        GameObject newChatFeed = Instantiate(chatFeedPrefab, chatActionFeedListParent);
        newChatFeed.transform.SetAsFirstSibling();

        //Set Texts and Colors
        newChatFeed.GetComponent<ChatFeed>().SetLeftText(senderName, senderTeamColor);
        newChatFeed.GetComponent<ChatFeed>().SetRightText(text);
    }


    private void DeleteFeed(Transform feedParent, int deletedChild)
    {
        // Destroy takes effect at end of frame, so the child is detached first to make childCount drop now.
        if (feedParent.childCount > 0)
        {
            Transform deletedFeed = feedParent.GetChild(deletedChild);
            deletedFeed.parent = null;
            Destroy(deletedFeed.gameObject);
        }
    }

    public void Click_ChatButton()
    {
        if (!keyboardIsOpen)
        {
            if (chatState == ChatState.None)
            {
                // chatInput is emptied after each keyboard closes, so this normally opens blank.
                // Only public chat is started here.
                keyboard = TouchScreenKeyboard.Open(chatInput, TouchScreenKeyboardType.Default);
                chatState = ChatState.Public;
                keyboardIsOpen = true;
            }
        }
    }

    IEnumerator ClearChat()
    {
        yield return new WaitForEndOfFrame(); //Delay one frame
        chatInput = string.Empty; //Then delete the chat input
    }

    //---CHAT RPCS-----
    void SendChat(string ourName, string text, int team, bool isTeamChat)
    {
        // Messages made only of spaces are dropped. Other whitespace, such as the inserted
        // newline, is not.
        if (text.Replace(" ", string.Empty) != string.Empty)
        {
            // PhotonTargets.All includes the sender, so our own message is also shown through
            // SendChatRemote.
            photonView.RPC("SendChatRemote", PhotonTargets.All, ourName, text, team, isTeamChat);
        }
    }
    [PunRPC]
    void SendChatRemote(string senderName, string text, int senderTeam, bool isTeamChat)
    {
        //Show the message if it's not a team chat or if it is and we're in the sender team.
        if (!isTeamChat || RoomController.Instance.ourTeam == senderTeam)
        {
            Color teamColor;
            teamColor = GameSettings.HUDColor;
            //Use team color
            if (senderTeam == 1 || senderTeam == 2)
            {
                // Team 1 uses counterColor and team 2 teroristColor. Any other team keeps
                // GameSettings.HUDColor.
                teamColor = senderTeam == 1 ? RoomController.Instance.ru.counterColor :RoomController.Instance.ru.teroristColor;
            }

            //Use FFA color
            if(RoomController.Instance.currentGameMode.gameMode == _GameMode.FFA)
            {
                // FFA overrides any team colour.
                teamColor = RoomController.Instance.ru.ffaPlayerColor;
            }

            //Remove all tags in the message
            string cleanText = Regex.Replace(text, "<.*?>", string.Empty);
        

            // The non-greedy pattern removes each tag separately, so "a<b>c</b>" shows as "ac". A
            // "<" with no closing ">" stays.
            AddChatFeed(senderName, teamColor, cleanText);
        }
    }
}

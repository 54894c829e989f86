/*
 * Debug panel for the in-room player. It shows the current weapon's name, index and type, sets
 * look sensitivity, picks the event system's drag threshold with six buttons, and steps through
 * weapons. Start finds the RoomController and sets up the slider, its label and the threshold
 * buttons from GameSettings and the current threshold. Update waits until the room controller has
 * a local player, then caches that player's PlayerWeapons and refreshes the labels every frame.
 * OnDestroy writes sensitivity and threshold to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestNextWeapon : MonoBehaviour
{
    public PlayerWeapons _playerWeapons;
    public RoomController _roomController;
    public Text weaponIndex;
    public Text weaponName;
    public Text weaponType;
    public Slider sensitivitySlider;
    public Text sensitivityValue;
    public Button thresholdButton0;
    public Button thresholdButton1;
    public Button thresholdButton2;
    public Button thresholdButton3;
    public Button thresholdButton4;
    public Button thresholdButton5;
    public GameObject panel;

    private ControlFreak2.SuperTouchZone touchZone;

    // Use this for initialization
	void Start ()
	{
	    // Replaces any RoomController assigned in the Inspector with the one found in the scene.
	    _roomController = FindObjectOfType<RoomController>();
        touchZone = _roomController.ru.lookPad.GetComponent<ControlFreak2.SuperTouchZone>();
	    sensitivitySlider.value = GameSettings.mouseSensitivity;
        sensitivityValue.text = string.Empty+sensitivitySlider.value;
	    // Passing the current threshold turns its button green. A threshold outside 0 to 5 leaves
	    // all six buttons red and the threshold unchanged.
	    OnButtonClicked(_roomController.eventSystem.pixelDragThreshold);
	}
	
	// Update is called once per frame
	void Update () {
		// Unity's bool conversion is false for a missing or destroyed component, so the labels
		// update only once a PlayerWeapons is cached.
		if (_playerWeapons)
		{
		    weaponName.text = _playerWeapons.currentSelectedWeapon.weaponName;
            // string.Empty concatenation turns the numeric index into text.
            weaponIndex.text = string.Empty+ _playerWeapons.currentSelectedWeapon.weaponIndex;
            weaponType.text = _playerWeapons.currentSelectedWeapon.weaponType.ToString();
		}
        else if(_roomController.ourPlayer)
        {
            // Cached here, so the labels first update on the next frame.
            _playerWeapons = _roomController.ourPlayer.playerWeapons;
        }
    }

    public void OnButtonClicked(int index)
    {
        // All six buttons are reset to red first, so at most one stays green after the switch.
        thresholdButton0.GetComponent<Image>().color = Color.red;
        thresholdButton1.GetComponent<Image>().color = Color.red;
        thresholdButton2.GetComponent<Image>().color = Color.red;
        thresholdButton3.GetComponent<Image>().color = Color.red;
        thresholdButton4.GetComponent<Image>().color = Color.red;
        thresholdButton5.GetComponent<Image>().color = Color.red;

        // Each case sets the threshold equal to the index, for example 3 gives a 3-pixel drag
        // threshold. Other indexes only reset the colours.
        switch (index)
        {
            case 0:
                _roomController.eventSystem.pixelDragThreshold = 0;
                thresholdButton0.GetComponent<Image>().color = Color.green;
                break;
            case 1:
                _roomController.eventSystem.pixelDragThreshold = 1;
                thresholdButton1.GetComponent<Image>().color = Color.green;
                break;
            case 2:
                _roomController.eventSystem.pixelDragThreshold = 2;
                thresholdButton2.GetComponent<Image>().color = Color.green;
                break;
            case 3:
                _roomController.eventSystem.pixelDragThreshold = 3;
                thresholdButton3.GetComponent<Image>().color = Color.green;
                break;
            case 4:
                _roomController.eventSystem.pixelDragThreshold = 4;
                thresholdButton4.GetComponent<Image>().color = Color.green;
                break;
            case 5:
                _roomController.eventSystem.pixelDragThreshold = 5;
                thresholdButton5.GetComponent<Image>().color = Color.green;
                break;
        }
    }

 
    public void ToggleVisibility()
    {
        // Flips the panel between shown and hidden.
        panel.SetActive(panel.activeSelf == false);
    }

    private void OnDestroy()
    {
        // Sensitivity changes take effect in GameSettings at once but reach PlayerPrefs only here.
        PlayerPrefs.SetFloat("MouseSensitivity", GameSettings.mouseSensitivity);
        PlayerPrefs.SetInt("DragThreshold", _roomController.eventSystem.pixelDragThreshold);
        Debug.Log("OnDestroy Called");
    }

    public void OnChangePrimaryWeapon(bool isNext)
    {
        if(isNext)
        {
            // Bounds selectedPrimary to 0 through 15. At 15, a next click leaves it unchanged
            // before the weapon is fetched again.
            if (_playerWeapons.selectedPrimary < 15)
                _playerWeapons.selectedPrimary++;
        }
        else
        {
            if (_playerWeapons.selectedPrimary > 0)
                _playerWeapons.selectedPrimary--;
        }

        _playerWeapons.GetWeaponToSelect(1); // Get (selectedPrimary)
    }

    public void OnChangeSecondaryWeapon(bool isNext)
    {
        // Every secondary step resets selectedPrimary to 2, so a later primary step starts
        // counting from 2.
        _playerWeapons.selectedPrimary = 2;
        if (isNext)
        {
            // Bounds selectedSecondary to 0 through 4.
            if (_playerWeapons.selectedSecondary < 4)
                _playerWeapons.selectedSecondary++;
        }
        else
        {
            if (_playerWeapons.selectedSecondary > 0)
                _playerWeapons.selectedSecondary--;
        }

        _playerWeapons.GetWeaponToSelect(2); // Get (selectedSecondary)
    }

    public void GetKnife()
    {
        // Like the secondary steps, this resets selectedPrimary to 2 before calling
        // GetWeaponToSelect(3).
        _playerWeapons.selectedPrimary = 2;
        _playerWeapons.GetWeaponToSelect(3);
    }

    public void GetC4()
    {
        // Each of these three handlers sets its selection field to a fixed value, then calls its
        // matching switch method.
        _playerWeapons.selectedC4 = 0;
        _playerWeapons.SwitchWeaponC4();
    }

    public void GetGrenade()
    {
        _playerWeapons.selectedGrenade = 1;
        _playerWeapons.SwitchWeaponGrenade();
    }

    public void GetFlash()
    {
        _playerWeapons.selectedFlash = 2;
        _playerWeapons.SwitchWeaponFlash();
    }

    public void OnSliderValueChanged() // OnValueChanged of Slider fires when it's dragged
    {
        // Written directly to GameSettings, so look sensitivity changes while the slider is
        // dragged.
        GameSettings.mouseSensitivity = sensitivitySlider.value;
        sensitivityValue.text = string.Empty+sensitivitySlider.value;
    }
}

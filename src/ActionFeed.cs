/*
 * A UI entry with three text slots that callers fill in, which by default destroys its own game
 * object a set time after starting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionFeed : MonoBehaviour {

    public Text leftText;
    public Text middleText;
    public Text rightText;

    public bool autoDestroy = true;
    /// <summary>
    /// Seconds until destruction, read once in Start, so later changes have no effect.
    /// </summary>
    public float destroyTime = 12f;

    void Start() {
        if (autoDestroy)
            Destroy(gameObject, destroyTime);
    }

    public void SetLeftText(string text) {
        leftText.text = text;
    }

    public void SetMiddleText(string text) {
        middleText.text = text;
    }

    public void SetRightText(string text, Color color) {
        rightText.color = color;
        rightText.text = text;
    }

}

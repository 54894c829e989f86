/*
 * Shows one chat line as a colored sender label plus a message, and destroys its GameObject
 * destroyTime seconds after Start when autoDestroy is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatFeed : MonoBehaviour 
{
	public Text leftText;
	public Text rightText;

	public bool autoDestroy = true;
	public float destroyTime = 12.0f;
	
	void Start () 
	{
		if (autoDestroy)
		{
			Destroy(this.gameObject, destroyTime);
		}
	}

	public void SetLeftText (string text, Color color) 
	{
		leftText.color = color;
		leftText.text = text + " : ";
	}
	
	public void SetRightText (string text) 
	{
		rightText.text = text;
	}
}

/*
 * Turns touches on a UI area into weapon actions through the room UI. A horizontal drag selects
 * the next weapon when moving right and the previous one when moving left, while every press
 * triggers a reload at once. The drag start is captured on the first OnDrag event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WeaponSwipe : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public bool _swipeDown = false;

	private	bool _dragging;
	private	Vector2	_startPosition;

    [HideInInspector]
    public bool isSwipeActive = true;

	void NextWeapon()
	{
        RoomController.Instance.ru.Press_NextWeaponButton();
	}

	void PreviousWeapon()
	{
        RoomController.Instance.ru.Press_PreviousWeaponButton();
	}

	public void OnBeginDrag (PointerEventData aEventData)
	{
		_dragging = false;
	}

	public void OnDrag (PointerEventData aEventData)
	{
		if (!_dragging)
		{
			_dragging = true;
			_startPosition = aEventData.position;
		}
	}

	public void OnEndDrag (PointerEventData aEventData)
	{
        float horizontalDragValue = aEventData.position.x - _startPosition.x;

        // Any horizontal movement over 0.1 units counts as a swipe, and vertical movement is
        // ignored. isSwipeActive only blocks switching; reload on press still happens.
        if (isSwipeActive && Mathf.Abs(horizontalDragValue) > 0.1f)
        {
            if (horizontalDragValue > 0)
            {
                NextWeapon();
            }
            else
            {
                PreviousWeapon();
            }
        }

        _dragging = false;
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        _swipeDown = true;
        RoomController.Instance.ru.Press_ReloadButton();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _swipeDown = false;
    }
}

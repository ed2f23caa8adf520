using UnityEngine;
using HeroController;

/// <summary>
/// Hands EasyTouch's gestures to the hero's swipe control on the same object: a swipe, a tap, and a
/// long press held from its start to its end. A tap or a swipe also flashes the touch feedback.
/// </summary>
public class TouchInput : MonoBehaviour {

	Platformer2DUserControlSwipe control;
	public TouchGFX touchGFX;

	void Awake() {
		control = GetComponent<Platformer2DUserControlSwipe>();
	}

	void OnEnable() {
		EasyTouch.On_SwipeEnd += OnSwipe;
		EasyTouch.On_SimpleTap += OnTap;
		EasyTouch.On_LongTapStart += OnLongTapStart;
		EasyTouch.On_LongTapEnd += OnLongTapEnd;
	}

	void OnDisable() {
		EasyTouch.On_SwipeEnd -= OnSwipe;
		EasyTouch.On_SimpleTap -= OnTap;
		EasyTouch.On_LongTapStart -= OnLongTapStart;
		EasyTouch.On_LongTapEnd -= OnLongTapEnd;
	}

	void OnSwipe(Gesture gesture) {
		control.SetJoystickSwipeData(gesture.swipeVector, gesture.swipe);
		touchGFX.Show(true);
	}

	void OnTap(Gesture gesture) {
		control.SetButtonInputDataTap(true);
		touchGFX.Show(true);
	}

	void OnLongTapStart(Gesture gesture) {
		control.SetButtonInputDataLongTap(true);
	}

	void OnLongTapEnd(Gesture gesture) {
		control.SetButtonInputDataReset();
	}
}

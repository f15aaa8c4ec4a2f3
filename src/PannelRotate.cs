/*
 * Lets the user spin an object by dragging around its screen centre. Mouse down stops its tweens,
 * and each drag step rotates it about z by the angle swept since the last point, scaled down.
 */
using UnityEngine;

public class PannelRotate : MonoBehaviour {

	private Vector2 oldPoint;
	public PannelRotate() {
		oldPoint = Vector2.zero;
	}
	void OnMouseDown() {
		oldPoint = Input.mousePosition;
		if(DG.Tweening.DOTween.IsTweening(transform)) {
			DG.Tweening.DOTween.Kill(transform);
		}
	}

	void OnMouseDrag() {
		Vector3 curPoint = Input.mousePosition;
		Vector2 screenCenter = Camera.main.WorldToScreenPoint(this.transform.position);
		float delta = SingleTon<GameHelper>.Instance.getRealAngel(oldPoint, curPoint, screenCenter, GameHelper.Angles.Angle360) * Mathf.Rad2Deg;
		float factor = 0.02f;
		// A move of 100 pixels or more in one step uses the smaller factor, so a 30 degree sweep
		// turns 0.09 degrees instead of 0.6.
		if(Vector2.Distance(oldPoint, curPoint) >= 100) {
			factor = 0.003f;
		}
		oldPoint = curPoint;
		transform.eulerAngles += new Vector3(0, 0, delta * factor);
	}
}

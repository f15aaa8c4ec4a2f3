/*
 * Base for show and disappear animations: subclasses override show and disAppear and call showEnd
 * or disAppearEnd to raise the matching events. While enabled, each instance listens for the
 * broadcast sent by DisAppearUI. Unless showDisAppearEffect is off, it then runs its disappear
 * after disappearDelay seconds.
 */
using UnityEngine;
using System;
using System.Collections;

public class Effect : MonoBehaviour {

	public const string EVENT_UI_DISAPPEAR_EFFECT = "event_ui_disappear_effect";

    public event Action OnShowEnd;
    public event Action OnDisAppearEnd;

	public float delay = 0;
	public float disappearDelay = 0;
	public Transform effectTarget;

	public bool autoShow = true;

	public bool showDisAppearEffect = true;

	/// <summary>
	/// Subclasses that override OnEnable or OnDisable must call the base version. Otherwise the
	/// instance stops hearing DisAppearUI, or stays registered after it is disabled.
	/// </summary>
	protected virtual void OnEnable(){
		Messenger.AddListener(EVENT_UI_DISAPPEAR_EFFECT,OnDisAppear);
	}

	protected virtual void OnDisable(){
		Messenger.RemoveListener(EVENT_UI_DISAPPEAR_EFFECT,OnDisAppear);
	}

	public static void DisAppearUI(){
		Messenger.DispatchEvent(EVENT_UI_DISAPPEAR_EFFECT);
	}

	private void OnDisAppear(){
		if(showDisAppearEffect == false){
			return;
		}
		delayDisAppear(disappearDelay);
	}

	// Use this for initialization
	protected virtual void Start () {
	
	}
	
	public virtual void show(){
	
	}

	public void delayShow(float time){
		// Delays of 0.01 s or less run show at once in the same frame instead of starting a
		// coroutine. Unity stops the coroutine if the GameObject is deactivated during the wait,
		// and show is then skipped.
		if (time > 0.01) {
			StartCoroutine(doDelayShow(time));
		} else {
            show();
		}
	}

	IEnumerator doDelayShow(float time)
	{
		yield return new WaitForSeconds(time);
        show();
	}

	public virtual void disAppear(){

	}

	public void delayDisAppear(float time){
		if (time > 0.01) {
			StartCoroutine(doDelayDisAppear(time));
		} else {
            disAppear();
		}
	}

	IEnumerator doDelayDisAppear(float time)
	{
		yield return new WaitForSeconds(time);
        disAppear();
	}

    protected void showEnd() {
        if (OnShowEnd != null) {
            OnShowEnd();
        }
    }

    protected void disAppearEnd() {
        if (OnDisAppearEnd != null) {
            OnDisAppearEnd();
        }
    }


}

/*
 * Plays a short underwater cutscene. The first image glides to the screen centre over 3 seconds
 * and then cross-fades into the fish image. A light then grows and spins while the Level7 ending
 * scene loads.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InWater : MonoBehaviour {

    public Image elissa;
    public Image fish;
    public Image fishlight;
	// Use this for initialization
	void Start () {
        AudioManager.Instance.PlaySoundEffect("sounds/levels/water");
        elissa.transform.DOMove(Native2dScreenUtil.GetScreenCenter(), 3f).SetEase(Ease.OutSine).OnComplete(()=> {
            elissa.DOFade(0, 1f);
            fish.DOFade(1,1f).OnComplete(AnimationDone);
        });
	}

    void AnimationDone() {
        fishlight.enabled = true;
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        fishlight.transform.DOScale(new Vector3(100, 100, 100), 3f);
        fishlight.transform.DORotate(new Vector3(0, 0, 180), 3f);
        StartCoroutine(go2Ending());

    }
	IEnumerator go2Ending() {
        yield return new WaitForSeconds(1.8f);
        // Loading begins 1.8 s into the 3 s light tween, so the scene switch does not wait for
        // that tween to finish.
        SceneManager.LoadSceneAsync(MyScenesConfigs.Level7EndingScene);

    }
	// Update is called once per frame
	void Update () {
		
	}
}

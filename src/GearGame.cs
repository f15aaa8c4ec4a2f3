/*
 * Runs a five-slot gear minigame inside a panel. The panel slides in, and each large gear image
 * flies onto its small counterpart and is swapped for it. Tool callbacks later swap each slot
 * back, and each swap calls judge. The fifth judge call marks the game done and closes the panel
 * on its own. Closing by either route slides the panel out, posts a closeGearLayer notification
 * carrying isDone, and destroys this object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GearGame : MonoBehaviour {
    public Transform content;
    public Button closeBtn;

    /// <summary>
    /// Index i of big and small refers to the children content/big{i+1} and content/small{i+1},
    /// which Start fills in. The five tool handlers rely on that pairing.
    /// </summary>
    Transform[] big = new Transform[5];
    Transform[] small = new Transform[5];

    bool isDone;

    /// <summary>
    /// Each judge call adds one, and only reaching exactly 5 sets isDone and starts the automatic
    /// close.
    /// </summary>
    int doneCount;

	// Use this for initialization
	IEnumerator Start () {
        content.DOBlendableLocalMoveBy(new Vector3(0, -1000, 0), 1);

        for (int i = 0; i < 5; i++) {
            big[i] = transform.Find("content/big" + (i + 1));
            small[i] = transform.Find("content/small" + (i + 1));
        }

        // Waits for the 1-second slide-in to finish, plus half a second, before the gears move.
        yield return new WaitForSeconds(1.5f);


        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/cracking");

        Vector3[] oldPossition = new Vector3[5];
        for (int i = 0; i < 5; i++) {
            oldPossition[i] = big[i].position;
            big[i].DOMove(small[i].position, 0.5f);
        }
        // The 0.51 s wait lets the 0.5 s moves complete. Each big gear is then hidden and snapped
        // back to its saved spot, so enabling it later shows it in its original place.
        yield return new WaitForSeconds(0.51f);
        for (int i = 0; i < 5; i++) {
            big[i].GetComponent<Image>().enabled = false;
            small[i].GetComponent<Image>().enabled = true;
            big[i].position = oldPossition[i];
        }
    }

   public void onCloseClicked() {
        for (int i = 0; i < 5; i++) {
            big[i].GetComponent<Image>().enabled = false;
        }
        close();
    }

    private void close() {
        // Reverses the 1000-unit slide from Start. The notification and Destroy run only when the
        // slide ends, and listeners get isDone as the first item of the data list.
        content.DOBlendableLocalMoveBy(new Vector3(0, 1000, 0), 1).OnComplete(()=> {
            Notification n = new Notification();
            List<object> datas = new List<object>();
            datas.Add(isDone);
            n.setGameDatas(datas);
            SingleTon<NotificationCenter>.Instance.postNotificationEvent("closeGearLayer", n);
            Destroy(gameObject);
        });
    }

    public void judge() {
        AudioManager.Instance.PlaySoundEffect("Tools/largemetalclippers");
        doneCount++;
        if (doneCount == 5) {
            isDone = true;
            // Disabling the button means a click cannot start a second close during the one-second
            // delay.
            closeBtn.enabled = false;
            StartCoroutine(DelayClose());
        }
    }

    IEnumerator DelayClose() {
        yield return new WaitForSeconds(1f);
        close();
    }

    public void onToolOneEnterRect() {
        small[0].GetComponent<Image>().enabled = false;
        big[0].GetComponent<Image>().enabled = true;
        judge();
    }

    public void onToolTwoEnterRect() {
        small[1].GetComponent<Image>().enabled = false;
        big[1].GetComponent<Image>().enabled = true;
        judge();
    }
    public void onToolThreeEnterRect() {
        small[2].GetComponent<Image>().enabled = false;
        big[2].GetComponent<Image>().enabled = true;
        judge();
    }
    public void onToolFourEnterRect() {
        small[3].GetComponent<Image>().enabled = false;
        big[3].GetComponent<Image>().enabled = true;
        judge();
    }
    public void onToolFiveEnterRect() {
        small[4].GetComponent<Image>().enabled = false;
        big[4].GetComponent<Image>().enabled = true;
        judge();
    }
}

/*
 * Drives the home screen. The logo drops in and then bobs forever, and the play button grows in
 * and then pulses forever. The play handler blocks input, plays a particle burst and, after 1.5
 * seconds, calls the changeScene callback. Other buttons open the rate prompt, the shop popup or
 * the privacy page, and Escape asks for confirmation before quitting.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class HomePageUIController : MonoBehaviour
{

    /// <summary>
    /// This is static so other scenes can read which scene was left; it is set to HomePage when
    /// play is pressed.
    /// </summary>
    public static string preSceneName = string.Empty;

    public Transform playBtn;
    private Particle2DUGUI part;

    public Transform logo;

    public AudioSource sound;

    public System.Action changeScene;

    // Use this for initialization
    void Start() {
        part = playBtn.GetComponentInChildren<Particle2DUGUI>();

        logo.DOBlendableLocalMoveBy(new Vector2(0, -280), 0.5f).OnComplete(() => {
            sound.Play();
            Sequence s = DOTween.Sequence();
            s.Append(logo.DOBlendableLocalMoveBy(new Vector2(0, -10), 2f));
            // SetLoops(-1) applies to the whole two-step sequence, so the logo moves down 10 and
            // back up 10 every 4 seconds, indefinitely.
            s.Append(logo.DOBlendableLocalMoveBy(new Vector2(0, 10), 2f)).SetLoops(-1);
            s.Play();
        });

        EventTriggerListener.Get(logo.gameObject).OnClick += (GameObject go, PointerEventData eventData) => {
            if (!sound.isPlaying) {
                sound.Play();
            }
        };
        StartCoroutine(startAnimation());
    }

    IEnumerator startAnimation() {
        yield return new WaitForSeconds(1f);
        // Grows the button to full size over 0.9 s. After the second wait it pulses between 0.9
        // and 1.0 scale, 2 s per cycle, forever.
        playBtn.DOScale(new Vector3(1f,1f,1f), 0.9f);
        yield return new WaitForSeconds(1f);
        Sequence s = DOTween.Sequence();
        s.Append(playBtn.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 1.0f).SetEase(Ease.InBack));
        s.Append(playBtn.DOScale(new Vector3(1f, 1f, 1f), 1.0f).SetEase(Ease.InBack)).SetLoops(-1);
        s.Play();
    }


    public void OnPlayClick() {
        preSceneName = "HomePage";
        // The intercept layer stays up through the 1.5 s delay in doNext and is removed there, so
        // clicks are blocked while the particle plays.
        SingleTon<GameHelper>.Instance.addInterceptLayer();
        part.Play();
        StartCoroutine(doNext());
    }

    IEnumerator doNext() {
        yield return new WaitForSeconds(1.5f);
        part .gameObject.SetActive(false);
        SingleTon<GameHelper>.Instance.removeInterceptLayer();
        if (changeScene != null) {
            changeScene();
        }
    }

    public void OnRateClick() {
        RateUsWhy.ShowRateUsWhy(GameObject.Find("Canvas").transform);
    }

    public void OnShopClick() {
        BasePopUp.Show<IapPopUp>("prefeb/shopLayer");
    }

    public void OnPrivacyClick() {
        Application.OpenURL("https://www.studio.example/privacy/");
    }
    

    // Update is called once per frame
    void Update() {
        // The instance check stops a second confirm dialog from opening while one is shown, and no
        // prompt appears while loading.
        if (Loading.current == null && Input.GetKeyDown(KeyCode.Escape) && ConfirmPopUpController.instance == null) {
            ConfirmPopUpController con = ConfirmPopUpController.CreateAlert();
            con.Show("endgame", (result) => {
                if (result) {
                    PluginManager.Instance.QuitGame();
                }
            });
        }
    }
}

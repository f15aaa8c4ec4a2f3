/*
 * Plays the game's opening story. Start enters a module, starts background music and shows eight
 * lines with matching delays and sounds on the banner's TextManager. Line callbacks swap the
 * background sprite at indexes 2 and 3, and also move the fish at 3. The final callback invokes
 * changeScene, which OpeningManager assigns. The LoadedComplate listener only unregisters itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningController : MonoBehaviour {

	//文章
	public Transform banner;
	//文章
	public Transform text;
	//背景
	public Transform background;
	//ほた
	public Spine.Unity.SkeletonAnimation fish;
	public Button skipBtn;
	public AudioSource sound;
	private TextManager textManager;
	public System.Action changeScene;
	public Sprite[] bgs;

	// Use this for initialization
	void Start () {

		ModuleManager.Instance.EnterModule("salon2.0_noncore_story", false);
		AudioManager.Instance.PlayBgMusic("sounds/bg/opening_story", true);


		SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.LoadedComplate, onLoadedComplate);
		//文章を連続に出す
		string[] words = new string[] {"Hi~ I am Elissa. Welcome to my world!",
			"The Great Palace under the Pacific Ocean! It’s fabulous, right?", 
			"I know it is! The most beautiful and biggest palace in the world!",
			"I love it! Since I was a little child, I've been having the same dream..",
			"I dream that I am a human girl! And I have human friends!",
			"I even met a boy there! Unbelievable, right?",
			"I mean, how could I have that dream. I am a mermaid.", 
			"I’ve never been to human world… But I do wish I could have a chance to live there."
		};
		// Eight delays and eight sound paths, paired by index with the eight lines.
		float[] delay = new float[] {3.3f, 4.3f, 4.0f, 5.4f, 3.7f, 3.4f, 3.2f, 4.6f};
		string[] sounds = new string[] {"sounds/openning/1", "sounds/openning/2", "sounds/openning/3", "sounds/openning/4", "sounds/openning/5",
			"sounds/openning/6", "sounds/openning/7", "sounds/openning/8"};
		textManager = TextManager.GetManager(banner.gameObject);
		textManager.setData(words, delay, sounds);
		textManager.showText(new Vector3(0, 0, 0));
		textManager.onTextEnd = onTextDone;

	}



	//リソースをロードされた。
	void onLoadedComplate(Notification curNoti) {
		// Unregisters on the first notification; OnDestroy also unregisters in case it never
		// arrives.
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoadedComplate);
	}

	//背景を切り替え
	void changeTexture(Sprite sprite) {
		SpriteRenderer r = background.GetComponent<SpriteRenderer>();
		r.sprite = sprite;
	}

	//デリゲート関数
	void onTextDone(bool allDone, int index) {
		if(allDone) {
			// changeScene stays null until a manager assigns it, and while it is null the last
			// line ends without leaving the scene.
			if(changeScene != null) {
				changeScene();
			}
		}
		else {
			if(index == 2) {
				// bgs needs at least two sprites for these two indexes.
				changeTexture(bgs[0]);
			}
			else if(index == 3) {
				changeTexture(bgs[1]);
				fish.transform.localPosition = new Vector3(2.95f, -6.93f, 0);
				
			}
		}
	}


	void OnDestroy() {
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoadedComplate);
	}
}

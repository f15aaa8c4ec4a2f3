/*
 * Base class for the level opening dialogues. Start configures a TextManager on the text object,
 * lets the subclass fill words, delay and sounds through initText, shows the text after
 * beginDelay, and calls onLoadComplete at the end of the first frame. Each line callback goes to
 * changeText, and the last one posts jumpNextScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelTextController : MonoBehaviour {
	private TextManager textManager;
	public RectTransform text;

	protected string[] words;
	protected float[] delay;
	protected string[] sounds;
	protected float beginDelay;



	protected virtual void Start () {
		textManager = TextManager.GetManager(text.gameObject);
		textManager.setClickAble(true);
		textManager.type = TextManager.TextType.Move;
		textManager.setOffset(new Vector2(0, 206));
		// initText must run before this call, or setData would get null arrays.
		initText();
		textManager.setData(words, delay, sounds);
		textManager.onTextEnd = onTextDone;
		StartCoroutine(show(beginDelay));
		StartCoroutine(load());
		
	}

	protected virtual void initText () {

	}

	IEnumerator show(float delay) {
		yield return new WaitForSeconds(delay);
		textManager.showText(new Vector3(0, 0, 0));
	}


	//画像を置換
	protected void CreateAttachmentByTexture(Spine.Slot slot, string path) {
		// Loading is asynchronous, so the texture may appear some frames later, or after this
		// object is gone: OnDestroy has then freed the cache, so the texture is freed at once.
		ResManager.Instance.LoadTexture2DFromStreamingAsset(path + ".png", tt => {
			if(!this) {
				DestroyImmediate(tt);
				return;
			}
			// One texture is cached per slot; a newer texture for the same slot frees the old one.
			if(_cache.ContainsKey(slot)) {
				DestroyImmediate(_cache[slot]);
			}
			SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(slot, tt);
			_cache[slot] = tt;
		});
	}



	//テキスト出力終了デリゲート
	protected virtual void onTextDone(bool allDone, int index) {
		if(allDone) {
			jumpToNextScene();
		}
		else {
			changeText(index);
		}	
	}

	Dictionary<Spine.Slot, Texture2D> _cache = new Dictionary<Spine.Slot, Texture2D>();
	/// <summary>
	/// Frees every texture still held in the cache.
	/// </summary>
	protected virtual void OnDestroy() {
		foreach(Texture2D tt in _cache.Values) {
			DestroyImmediate(tt);
		}
	}

	//次のシーンに遷移
	void jumpToNextScene() {
		SingleTon<NotificationCenter>.Instance.postNotificationEvent("jumpNextScene", null);
	}

	protected virtual void changeText(int index) {}



	IEnumerator load() {
		// Waiting for the end of the frame lets the subclass Start code after base.Start run
		// before onLoadComplete.
		yield return new WaitForEndOfFrame();
		onLoadComplete();
	}


	//ロード終了
	protected virtual void onLoadComplete() {
	}
}

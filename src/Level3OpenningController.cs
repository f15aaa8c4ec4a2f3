/*
 * Runs the level 3 opening dialogue. It dresses elissa with the same fishData outfit rules as
 * level 2, then calls clearElissaData once every fishData value has been read. initText supplies
 * six lines with matching delays and sounds. changeText switches both characters' looping
 * animations and elissa's playback speed for each line index.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Level3OpenningController : LevelTextController {
	public Spine.Unity.SkeletonAnimation rebecca;
	public Spine.Unity.SkeletonAnimation elissa;


	//ロード終了
	protected override void onLoadComplete() {
		base.onLoadComplete();
		//load hair
		Dictionary<string, int> dict = SingleTon<GameConfigs>.Instance.fishData;
		// Hair 0 uses set 1; any other id picks levels/level1/hair/<id>_1 and _2.
		int hair = dict[GameConfigs.fishHair];
		if(hair != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + hair + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + hair + "_2");
		}
		else {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + 1 + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + 1 + "_2");
		}
		
		//load necklace
		int necklace = dict[GameConfigs.fishNecklace];
		if(necklace != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/necklace"), "levels/level1/necklace/" + necklace);
		}
		
		//load top
		int top = dict[GameConfigs.fishTop];
		if(top != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/top"), "levels/level1/top/" + top);
		}
		
		//load dress
		int dress = dict[GameConfigs.fishBottom];
		// Dress id 0 falls back to the named dress_1 and dress_2 files instead of skipping the
		// dress.
		if(dress != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_1"), "levels/level1/dress/" + dress + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_2"), "levels/level1/dress/" + dress + "_2");
		}
		else {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_1"), "levels/level1/dress/" + "dress_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_2"), "levels/level1/dress/" + "dress_2");
		}
		
		//load earrings
		int earrings = dict[GameConfigs.fishEarring];
		if(earrings != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/earrings"), "levels/level1/earrings/" + earrings);
		}
		
		//load headwear
		int headwear = dict[GameConfigs.fishHead];
		if(headwear != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/headwear"), "levels/level1/headwear/" + headwear);
		}

		//reset elissa data
		SingleTon<GameConfigs>.Instance.clearElissaData();
	}

	protected override void initText () {
		words = new string[] {"Hi~ Elissa, welcome to human world!", 
			"Ah~ Thank you! I'm so excited! What do we do now？", 
			"Calm down. Let's first make you a real human girl。", 
			"Am I not？",
			"No~ you have to dress like them first.", 
			"Come on, let me find you some nice outfit."};
		
		// Six delays for six lines; the bare 1 is an int literal widened to 1f.
		delay = new float[] {3.4f, 3.7f, 3.7f, 1, 3.9f, 3};
		sounds = new string[] {"sounds/rebecca/level3/hi", "sounds/elissa/level3/ah", "sounds/rebecca/level3/calm", 
			"sounds/elissa/level3/am", "sounds/rebecca/level3/no", "sounds/rebecca/level3/come"};
		
	}


	/// <summary>
	/// timeScale multiplies elissa's playback speed: index 3 halves it for lv3_2, index 4 sets it
	/// back to 1, and index 1 also sets it to 1.
	/// </summary>
	protected override void changeText (int index) {
		if(index == 1) {
			elissa.timeScale = 1;
			setAnimation(elissa, "lv3_1");
			setAnimation(rebecca, "daiji");
		}
		else if(index == 2) {
			setAnimation(elissa, "daijiren");
			setAnimation(rebecca, "lv3_3");
		}
		else if(index == 3) {
			elissa.timeScale = 0.5f;
			setAnimation(elissa, "lv3_2");
			setAnimation(rebecca, "daiji");
		}
		else if(index == 4) {
			elissa.timeScale = 1;
			setAnimation(elissa, "daijiren");
			setAnimation(rebecca, "lv3_3");
		}
	}


	/// <summary>
	/// Track 0 with loop true, so the new animation replaces the current one at once and repeats
	/// until the next change.
	/// </summary>
	private void setAnimation(Spine.Unity.SkeletonAnimation ske, string name) {
		ske.AnimationState.SetAnimation(0, name, true);
	}
}

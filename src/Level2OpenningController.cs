/*
 * Runs the level 2 opening dialogue on top of LevelTextController. initText fills the parallel
 * line, delay and sound arrays that the base hands to TextManager, and changeText swaps the Spine
 * animations of elissa and rebecca as TextManager reports each line index. Start hides one rebecca
 * slot. The base's end-of-frame load step then calls onLoadComplete, which dresses elissa from the
 * fish outfit ids in GameConfigs.fishData.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class Level2OpenningController : LevelTextController {
	public Spine.Unity.SkeletonAnimation dolphin;
	public Spine.Unity.SkeletonAnimation elissa;
	public Spine.Unity.SkeletonAnimation rebecca;

	protected override void Start () {
		base.Start ();
		// Zeroing the slot's alpha hides its image but keeps the slot in the skeleton; this runs
		// after base.Start and before onLoadComplete.
		rebecca.skeleton.FindSlot("xiaoguo").A = 0;
	}

	//ロード終了
	protected override void onLoadComplete() {
		base.onLoadComplete();
		// Each value is an outfit id, where 0 means none chosen; the indexer throws
		// KeyNotFoundException if any of the six keys read below is missing.
		Dictionary<string, int> dict = SingleTon<GameConfigs>.Instance.fishData;
		//load hair
		int hair = dict[GameConfigs.fishHair];
		// Hair 0 falls back to set 1, so a hair image is always loaded; hair 3 loads
		// levels/level1/hair/3_1.png and 3_2.png, because the base method adds .png.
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
		// Necklace, top, earrings and headwear with id 0 load nothing and keep the skeleton's own
		// attachment.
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
		// The dress comes from the fishBottom key; id 0 loads the named files dress_1 and dress_2
		// instead of numbered ones.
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
		
	}

	protected override void initText () {
		// words, delay and sounds are matched by index, so all three must keep eleven entries in
		// the same order.
		words = new string[] {"Happy birthday! Elissa~", "Thank you!", "Hello Elissa~ Happy birthday!", "Hi, thank you!",
			"I'm Rebecca, a birthday fairy.", " In every child's 12th birthday, I will make one dream come true~",
			"Now what is yours.", "What! I can't believe it!", "um... can you make me a human girl for a short while?",
			"I would like to try human world!", "Of course! I will make a potion for you."};

		delay = new float[] {1.9f, 1.2f, 2.7f, 1.5f, 2.9f, 4.9f,
			1.9f, 2.1f, 3.6f, 1.9f, 3.6f};

		sounds = new string[] {"sounds/dophin/level2/happy", "sounds/elissa/level2/thank", "sounds/rebecca/level2/hello",
			"sounds/elissa/level2/hi", "sounds/rebecca/level2/rebecca", "sounds/rebecca/level2/in", "sounds/rebecca/level2/now", 
			"sounds/elissa/level2/what", "sounds/elissa/level2/um", "sounds/elissa/level2/would", "sounds/rebecca/level2/of" };
	}

	/// <summary>
	/// Indexes not listed keep whatever animations are already looping; each SetAnimation on track
	/// 0 with loop true replaces the current one.
	/// </summary>
	protected override void changeText (int index) {
		if(index == 1) {
			elissa.AnimationState.SetAnimation(0, "lv2_1", true);
			// Both moves are relative, taking the two characters 6 units apart over half a second;
			// the blendable tween adds to any other tween on the same transform.
			dolphin.transform.DOBlendableLocalMoveBy(new Vector2(-6, 0), .5f);
			rebecca.transform.DOBlendableLocalMoveBy(new Vector2(6, 0), .5f);
		}
		else if(index == 2) {
			elissa.AnimationState.SetAnimation(0, "daijiyu", true);
			rebecca.AnimationState.SetAnimation(0, "lv2_1", true);
		}
		else if(index == 3) {
			elissa.AnimationState.SetAnimation(0, "lv2_2", true);
			rebecca.AnimationState.SetAnimation(0, "daiji", true);
		}
		else if(index == 4) {
			elissa.AnimationState.SetAnimation(0, "daijiyu", true);
			rebecca.AnimationState.SetAnimation(0, "lv2_1", true);
		}
		else if(index == 7) {
			elissa.AnimationState.SetAnimation(0, "lv2_2", true);
			rebecca.AnimationState.SetAnimation(0, "daiji", true);
		}
		else if(index == 10) {
			elissa.AnimationState.SetAnimation(0, "daijiyu", true);
			rebecca.AnimationState.SetAnimation(0, "lv2_1", true);
		}
	}
}

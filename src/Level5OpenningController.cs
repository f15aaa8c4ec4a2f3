/*
 * Sets up the level 5 opening. elissa's fish earrings and necklace are hidden, and she appears in
 * her human outfit built from GameConfigs.elissaData, with the same dress, top, bottom and shoes
 * rules as level 4. The method then hides the swimsuit slots and buttom_2 to buttom_5 and calls
 * clearSwimData. initText supplies nine lines, and changeText alternates both characters between
 * looping animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level5OpenningController : LevelTextController {
	public Spine.Unity.SkeletonAnimation rebecca;
	public Spine.Unity.SkeletonAnimation elissa;



	//ロード終了
	protected override void onLoadComplete() {
		base.onLoadComplete();
		elissa.skeleton.FindSlot("fishdress/earrings").A = 0;
		elissa.skeleton.FindSlot("fishdress/necklace").A = 0;

		//load elissa
		//load hair
		Dictionary<string, int> dict = SingleTon<GameConfigs>.Instance.elissaData;
		// Hair 0 falls back to set 1, as in the other levels.
		int hair = dict[GameConfigs.elissaHair];
		if(hair != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + hair + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + hair + "_2");
		}
		else {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + 1 + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + 1 + "_2");
		}
		
		
		//load top
		int top = dict[GameConfigs.elissaTop];
		int bottom = dict[GameConfigs.elissaBottom];
		int dress = dict[GameConfigs.elissaDress];
		// The dress id takes priority: a non-zero dress hides buttom_1 and top. Otherwise the
		// dress slot is hidden, and top and bottom are applied only when non-zero.
		if(dress != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/dress"), "levels/level3/dress/" + dress);
			elissa.skeleton.FindSlot("humandress/buttom_1").A = 0;
			elissa.skeleton.FindSlot("humandress/top").A = 0;
		}
		else {
			elissa.skeleton.FindSlot("humandress/dress").A = 0;
			if(bottom != 0) {
				CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/buttom_1"), "levels/level3/bottom/" + bottom);
			}
			
			if(top != 0) {
				CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/top"), "levels/level3/top/" + top);
			}
		}
		

		//load shoes
		int shoes = dict[GameConfigs.elissaShoes];
		if(shoes != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_2"), "levels/level3/shoes/" + shoes + "_2");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_1"), "levels/level3/shoes/" + shoes + "_1");
		}


		//ファッションのクリア
		elissa.skeleton.FindSlot("humandress/swimsuit_4").A = 0;
		elissa.skeleton.FindSlot("humandress/swimsuit_3").A = 0;
		// i runs from 2 to 5, hiding buttom_2 through buttom_5; buttom_1 is left for the chosen
		// bottom.
		for(int i = 2; i < 6; i ++) {
			elissa.skeleton.FindSlot("humandress/buttom_" + i).A = 0;
		}
		// Called only after every elissaData read in this method.
		SingleTon<GameConfigs>.Instance.clearSwimData();
	}

	protected override void initText () {
		// Nine lines, each paired by index with one delay and one sound below.
		words = new string[] {"Rebecca! I met a guy! He's So cute!", "Ok. What's his name？", "Thomas~ He invited me to the pool party tonight!",
			"Really？ Thomas! I heard about him.",
			"Seems he is popular around the town.", "But he never dated any girl. You are the first one!", "Really？ I helped him fix his bike. Maybe he wants to thank me for it.", 
			"It doesn't matter! You lucky girl!",
			"You should start to prepare yourself for the party now!"};
		
		delay = new float[] {3.2f, 2f, 2.8f, 3.4f,
			2.8f, 3.6f, 4.5f, 2.5f,
			3.4f};

		sounds = new string[] {"sounds/elissa/level5/rebecca", "sounds/rebecca/level5/ok", "sounds/elissa/level5/thomas", "sounds/rebecca/level5/really", 
			"sounds/rebecca/level5/seems", "sounds/rebecca/level5/but", "sounds/elissa/level5/really", "sounds/rebecca/level5/it",
			"sounds/rebecca/level5/you"};
	}


	/// <summary>
	/// Indexes 2 and 6 play elissa's lv5_2 or lv5_3 with rebecca on daiji, and indexes 1, 3 and 7
	/// swap them back. Every other index keeps the current loops.
	/// </summary>
	protected override void changeText (int index) {
		if(index == 1) {
			setAnimation(elissa, "daijiren2");
			setAnimation(rebecca, "lv5_1");
		}
		else if(index == 2) {
			setAnimation(elissa, "lv5_2");
			setAnimation(rebecca, "daiji");
		}
		else if(index == 3) {
			setAnimation(elissa, "daijiren2");
			setAnimation(rebecca, "lv5_1");
		}
		else if(index == 6) {
			// Slowed for this line only; the next line sets it back to 1.
			elissa.timeScale = 0.8f;
			setAnimation(elissa, "lv5_3");
			setAnimation(rebecca, "daiji");
		}
		else if(index == 7) {
			elissa.timeScale = 1.0f;
			setAnimation(elissa, "daijiren2");
			setAnimation(rebecca, "lv5_1");
		}
	}


	/// <summary>
	/// Sets track 0 to loop, replacing the current animation at once.
	/// </summary>
	private void setAnimation(Spine.Unity.SkeletonAnimation ske, string name) {
		ske.AnimationState.SetAnimation(0, name, true);
	}
}

/*
 * Sets up the level 4 opening with the boy, elissa and a bicycle. Start hides the beards, elissa's
 * fish jewellery and the balloon by zeroing slot alpha. onLoadComplete then swaps three bicycle
 * images from Resources and dresses elissa in her human outfit from GameConfigs.elissaData. A
 * two-line dialogue follows, with one animation change at index 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;


public class Level4OpenningController : LevelTextController {

	public SkeletonAnimation boy;
	public SkeletonAnimation elissa;
	public SkeletonAnimation bicycle;
	
	protected override void Start () {
		base.Start ();
		boy.skeleton.FindSlot("beard2").A = 0;
		boy.skeleton.FindSlot("beard1").A = 0;

		elissa.skeleton.FindSlot("fishdress/earrings").A = 0;
		elissa.skeleton.FindSlot("fishdress/necklace").A = 0;

		Slot balloons = bicycle.skeleton.FindSlot("balloon");
		balloons.A = 0;
	}
	
	protected override void onLoadComplete() {
		base.onLoadComplete();
		Slot front_wheel = bicycle.skeleton.FindSlot("4front_wheel3");
		Slot back_wheel = bicycle.skeleton.FindSlot("6back_wheel3");
		Slot pedal = bicycle.skeleton.FindSlot("2jiaopan1");

		
		// Each bicycle slot is changed only if it is found. These textures come from
		// Resources.Load and go straight to GameHelper, so they are not held in the base class's
		// texture cache.
		if(front_wheel != null) {
			Texture2D t = Resources.Load<Texture2D>("levels/level4/4front_wheel1");
			SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(front_wheel, t);
		}
		
		if(back_wheel != null) {
			Texture2D t = Resources.Load<Texture2D>("levels/level4/6back_wheel1");
			SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(back_wheel, t);
		}
		
		if(pedal != null) {
			Texture2D t = Resources.Load<Texture2D>("levels/level4/2jiaopan2");
			SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(pedal, t);
		}


		Dictionary<string, int> dict = SingleTon<GameConfigs>.Instance.elissaData;
		// i runs from 1 to 4, so buttom_2 through buttom_5 are hidden and only buttom_1 is left
		// for the chosen bottom.
		for(int i = 1; i < 5; i ++) {
			elissa.skeleton.FindSlot("humandress/buttom_" + (i + 1)).A = 0;
		}

		
		int hair = dict[GameConfigs.elissaHair];
		if(hair != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + hair + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + hair + "_2");
		}
		else {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + 1 + "_1");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + 1 + "_2");
		}
		
		
		// top and bottom are read even when a dress is worn, so elissaData must hold both keys.
		int top = dict[GameConfigs.elissaTop];
		int bottom = dict[GameConfigs.elissaBottom];
		int dress = dict[GameConfigs.elissaDress];
		// A dress hides the separate top and buttom_1. With no dress, the dress slot is hidden,
		// and a top or bottom id of 0 keeps the skeleton's default image.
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
		
		
		int shoes = dict[GameConfigs.elissaShoes];
		// Shoes 0 keeps the default pair; id 2 loads levels/level3/shoes/2_2 and 2_1.
		if(shoes != 0) {
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_2"), "levels/level3/shoes/" + shoes + "_2");
			CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_1"), "levels/level3/shoes/" + shoes + "_1");
		}
		
		
	}
	
	protected override void initText () {
		words = new string[] {"Hi there. Do you need help.", "Oh~ Hi! yeah… um... I mean, it would be so nice! Thank you."};
		
		delay = new float[] {2f, 5.9f};
		sounds = new string[] {"sounds/elissa/level4/hi", "sounds/thomas/level4/oh"};
	}
	
	
	protected override void changeText (int index) {
		if(index == 1) {
			setAnimation(elissa, "daijiren2");
			setAnimation(boy, "lv7_5");
		}
	}
	
	private void setAnimation(SkeletonAnimation ske, string name) {
		ske.AnimationState.SetAnimation(0, name, true);
	}
}

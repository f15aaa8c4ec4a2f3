/*
 * Keeps one int per outfit slot for each of four characters, so scenes can share which item is
 * chosen in each slot. The constructor creates every slot with value 0. Each clear method resets
 * one character's slots to 0 without removing keys, so indexer reads stay valid afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameConfigs : SingleTon<GameConfigs>
{
	// fish
	public const string fishHair = "hair";
	public const string fishHead = "headwear";
	public const string fishNecklace = "necklace";
	public const string fishTop = "top";
	/// <summary>
	/// Same text as elissaDress; the two never collide because they key different dictionaries.
	/// </summary>
	public const string fishBottom = "dress";
	public const string fishEarring = "earrings";
	//elissa
	public const string elissaDress = "dress";
	public const string elissaTop = "top";
	public const string elissaBottom = "bottom";
	public const string elissaHair = "hair";
	public const string elissaShoes = "shoes";
	// swimSuit
	public const string elissaHair1 = "hair1";
	public const string elissaShoes1 = "shoes1";
	public const string elissaSwimSuit = "swimsuit";
	//thomas
	public const string thomasTop = "ttop";
	public const string thomasBottom = "tbottom";
	public const string thomasShoes = "tshoes";

	public Dictionary<string,int> elissaData = new Dictionary<string,int>();
	public Dictionary<string,int> elissaSwimData = new Dictionary<string,int>();
	public Dictionary<string,int> fishData = new Dictionary<string, int>();
	public Dictionary<string,int> thomasData = new Dictionary<string,int>();
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so keys within one dictionary must stay distinct.
	/// Adding a slot takes a new constant, an Add here and a line in the matching clear method.
	/// </summary>
	public GameConfigs(){
		elissaData.Add(elissaDress,0);
		elissaData.Add(elissaTop,0);
		elissaData.Add(elissaBottom,0);
		elissaData.Add(elissaHair,0);
		elissaData.Add(elissaShoes,0);
		
		fishData.Add(fishHair,0);
		fishData.Add(fishNecklace ,0 );
		fishData.Add(fishTop,0);
		fishData.Add(fishBottom,0);
		fishData.Add(fishEarring,0);
		fishData.Add(fishHead,0);

		elissaSwimData.Add(elissaHair1,0);
		elissaSwimData.Add(elissaShoes1,0);
		elissaSwimData.Add(elissaSwimSuit,0);

		thomasData.Add(thomasTop,0);
		thomasData.Add(thomasBottom,0);
		thomasData.Add(thomasShoes,0);
	}

	public void clearElissaData(){
		elissaData[elissaDress]= 0;
		elissaData[elissaTop] = 0;
		elissaData[elissaBottom] = 0;
		elissaData[elissaHair] = 0;
		elissaData[elissaShoes] = 0;
	}
	public void clearFishData(){
		fishData[fishHair] = 0;
		fishData[fishNecklace] = 0;
		fishData[fishTop] = 0;
		fishData[fishBottom] = 0;
		fishData[fishEarring] = 0;
		fishData[fishHead] = 0;
	}
	public void clearSwimData(){
		elissaSwimData[elissaHair1] = 0;
		elissaSwimData[elissaShoes1] = 0;
		elissaSwimData[elissaSwimSuit] = 0;
	}
	public void clearThomasData(){
		thomasData[thomasTop] = 0;
		thomasData[thomasBottom] = 0;
		thomasData[thomasShoes] = 0;
	}
}

/*
 * Holds a playing card's number, value and suit strings, and its texture.
 */
using UnityEngine;

public class Card : MonoBehaviour{
	
	public int number;
	public string cvalue;
	public string suit;
	
	public Texture2D cardTexture;
	
	public Card(){
	}
	
	
	
	
}

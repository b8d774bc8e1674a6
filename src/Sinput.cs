using UnityEngine;

/// <summary>
/// One input device: the keyboard, a joystick or the second keyboard. Bindings are Unity key names
/// ("space", "left", "joystick 1 button 0"); joyHorizontal and joyVertical are axis names. The
/// values the scene gives are the defaults, and ResetSettings puts them back.
/// </summary>
public class Sinput : MonoBehaviour
{
	public int joystickNumber;//0 for a keyboard, 1 to 4 for joysticks 1 to 4
	public string jumpKey = string.Empty;
	public string card1Key = string.Empty;
	public string card2Key = string.Empty;
	public string card3Key = string.Empty;
	public string quitKey = string.Empty;
	public string leftKey = string.Empty;
	public string rightKey = string.Empty;
	public string upKey = string.Empty;
	public string downKey = string.Empty;
	public string joyHorizontal = string.Empty;
	public string joyVertical = string.Empty;
	
	private string[] defaults;
	
	//the binding waiting for the next key, button or axis, and the control screen to go back to
	private string waitField = string.Empty;
	private string waitMode = string.Empty;
	private bool waitAxis;
	
	private string[] keyboardKeys = new string[] {"space", "return", "escape", "backspace", "tab", "up", "down", "left", "right",
		"left shift", "right shift", "left ctrl", "right ctrl", "left alt", "right alt", "[0]", "[1]", "[2]", "[3]", "[4]",
		"[5]", "[6]", "[7]", "[8]", "[9]", ",", ".", "/", ";", "'", "[", "]", "-", "=", "insert", "delete", "home", "end",
		"page up", "page down"};
	
	public Sinput ()
	{
	}
	
	void Start () {
		defaults = new string[] {jumpKey, card1Key, card2Key, card3Key, quitKey, leftKey, rightKey, upKey, downKey, joyHorizontal, joyVertical};
	}
	
	public void ResetSettings(){
		jumpKey = defaults[0];
		card1Key = defaults[1];
		card2Key = defaults[2];
		card3Key = defaults[3];
		quitKey = defaults[4];
		leftKey = defaults[5];
		rightKey = defaults[6];
		upKey = defaults[7];
		downKey = defaults[8];
		joyHorizontal = defaults[9];
		joyVertical = defaults[10];
	}
	
	/// <summary>
	/// True while the action's key is held. Left/Right and Up/Down also answer to a bound axis
	/// past half way. An empty binding answers false.
	/// </summary>
	public bool GetKey(string action){
		if (action == "Jump"){
			return KeyHeld(jumpKey);
		}
		if (action == "Card1"){
			return KeyHeld(card1Key);
		}
		if (action == "Card2"){
			return KeyHeld(card2Key);
		}
		if (action == "Card3"){
			return KeyHeld(card3Key);
		}
		if (action == "Quit"){
			return KeyHeld(quitKey);
		}
		if (action == "Left"){
			return KeyHeld(leftKey) || AxisPast(joyHorizontal, -1);
		}
		if (action == "Right"){
			return KeyHeld(rightKey) || AxisPast(joyHorizontal, 1);
		}
		if (action == "Up"){
			return KeyHeld(upKey) || AxisPast(joyVertical, 1);
		}
		if (action == "Down"){
			return KeyHeld(downKey) || AxisPast(joyVertical, -1);
		}
		return false;
	}
	
	private bool KeyHeld(string key){
		if (key == string.Empty){
			return false;
		}
		return Input.GetKey(key);
	}
	
	private bool AxisPast(string axis, float side){
		if (axis == string.Empty){
			return false;
		}
		return Input.GetAxis(axis)*side > 0.5f;
	}
	
	//wait for the next key ("KEY" mode) or button of this joystick ("JOY" mode) for the named field
	public void SetKeyInterface(string field, string mode){
		waitField = field;
		waitMode = mode;
		waitAxis = false;
	}
	
	//wait for the next axis of this joystick moved past half way
	public void SetAxisInterface(string field, string mode){
		waitField = field;
		waitMode = mode;
		waitAxis = true;
	}
	
	void Update () {
		if (waitField == string.Empty){
			return;
		}
		string found = string.Empty;
		if (waitAxis){
			for (int i = 1; i <= 10; i++){
				string axis = "joystick " + joystickNumber.ToString() + " axis " + i.ToString();
				if (Mathf.Abs(Input.GetAxis(axis)) > 0.5f){
					found = axis;
				}
			}
		}else if (waitMode == "JOY"){
			for (int i = 0; i < 20; i++){
				string button = "joystick " + joystickNumber.ToString() + " button " + i.ToString();
				if (Input.GetKey(button)){
					found = button;
				}
			}
		}else{
			string letters = "abcdefghijklmnopqrstuvwxyz0123456789";
			for (int i = 0; i < letters.Length; i++){
				if (Input.GetKey(letters.Substring(i, 1))){
					found = letters.Substring(i, 1);
				}
			}
			for (int i = 0; i < keyboardKeys.Length; i++){
				if (Input.GetKey(keyboardKeys[i])){
					found = keyboardKeys[i];
				}
			}
		}
		if (found != string.Empty){
			if (waitField == "jumpKey"){
				jumpKey = found;
			}else if (waitField == "card1Key"){
				card1Key = found;
			}else if (waitField == "card2Key"){
				card2Key = found;
			}else if (waitField == "card3Key"){
				card3Key = found;
			}else if (waitField == "quitKey"){
				quitKey = found;
			}else if (waitField == "leftKey"){
				leftKey = found;
			}else if (waitField == "rightKey"){
				rightKey = found;
			}else if (waitField == "upKey"){
				upKey = found;
			}else if (waitField == "downKey"){
				downKey = found;
			}else if (waitField == "joyHorizontal"){
				joyHorizontal = found;
			}else if (waitField == "joyVertical"){
				joyVertical = found;
			}
			waitField = string.Empty;
			//the control screen draws again
			GameObject.Find("_MasterObj").GetComponent<MasterScript>().controlState = waitMode;
		}
	}
}

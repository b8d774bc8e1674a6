/*
 * Keeps the list of character profiles, with the presets from originals first and then the custom
 * profiles held as child objects of this manager. Custom profiles are saved to profiles.savedata
 * in the working directory. Start moves the presets out, LoadProfiles turns the file's records
 * into new children, and RebuildProfiles refills profiles from presets plus children and then
 * rewrites the file through SaveProfiles. Colours are stored as whole thousandths without alpha,
 * so finer detail is lost on reload.
 */
using UnityEngine;

public class CharacterProfile: MonoBehaviour{//just order of things
	
	public string charaName;
	public Color colour1;
	public Color colour2;
	public Color colour3;
	public int modelType;
}
public class CharacterProfileManager : MonoBehaviour{
	
	public CharacterProfile[] profiles;
	
	public GameObject[] originals;
	
	public CharacterProfileManager(){
		
	}
	// Use this for initialization
	void Start () {
		GameObject originalsParent = new GameObject();
		originalsParent.name = "_Characters(presets)";
		//load the presets (the other profiles are loaded inside the load function, so yeah)
		profiles = new CharacterProfile[originals.Length];
		for (int i = 0; i<originals.Length; i++){
			profiles[i] = originals[i].GetComponent<CharacterProfile>();
			// Moving the presets under a separate root object keeps them out of this manager's
			// children, which RebuildProfiles and SaveProfiles treat as custom profiles.
			originals[i].transform.parent = originalsParent.transform;
		}
		
		LoadProfiles();
		// This runs even when no save file exists, so profiles is filled and the file is written
		// on every start.
		RebuildProfiles();
	}
	
	public void RebuildProfiles(){//extend array to include new profiles
		// Presets fill the first slots, and each child follows in hierarchy order; for example, 3
		// presets and 2 children give 5 slots, with the children at indices 3 and 4.
		profiles = new CharacterProfile[transform.childCount+originals.Length];
		
		int count = 0;
		
		for (int i = 0; i<originals.Length; i++){
			profiles[i] = originals[i].GetComponent<CharacterProfile>();
			count = i;
		}
		count = originals.Length;
		
		foreach (Transform t in transform){
			profiles[count] = t.gameObject.GetComponent<CharacterProfile>();
			count++;
		}
		
		
		
		SaveProfiles();
	}
	
	
	
	private void SaveProfiles(){
		
		string outputStr = string.Empty;
		
		// Only children are written, so with none the file ends up empty. A profile named Bo of
		// type 2 with colour1 (1, 0.5, 0) starts |$Bo$2$1000$0500$0000$.
		foreach (Transform t in transform){
			CharacterProfile chara = t.gameObject.GetComponent<CharacterProfile>();
			// Record format is |$name$type$r$g$b x3$, with each colour as 4 digits; $ and | are
			// left out of the name, as they would end its field.
			outputStr+="|";
			outputStr+="$"+chara.charaName.Replace("$", string.Empty).Replace("|", string.Empty);
			outputStr+="$"+chara.modelType;
			outputStr+="$"+Float2String(chara.colour1.r);
			outputStr+="$"+Float2String(chara.colour1.g);
			outputStr+="$"+Float2String(chara.colour1.b);
			outputStr+="$"+Float2String(chara.colour2.r);
			outputStr+="$"+Float2String(chara.colour2.g);
			outputStr+="$"+Float2String(chara.colour2.b);
			outputStr+="$"+Float2String(chara.colour3.r);
			outputStr+="$"+Float2String(chara.colour3.g);
			outputStr+="$"+Float2String(chara.colour3.b);
			outputStr+="$";
		}
		
		print(outputStr);
		
		// Any old file is removed, then recreated holding just the current records.
		if (System.IO.File.Exists("profiles.savedata")){
			print ("File Exists");
			System.IO.File.Delete("profiles.savedata");
			print ("File Deleted");
		}else{
			print ("File no existy");
		}
		
		System.IO.StreamWriter outStream = System.IO.File.CreateText("profiles.savedata");
		outStream.Write(outputStr);
		outStream.Close();
	}
	
	
	private void LoadProfiles(){
		
		
		if (System.IO.File.Exists("profiles.savedata")){
			// All records sit on one line, since nothing in the save writes a line break, so only
			// the first line is read.
			string[] charsRead = System.IO.File.ReadAllLines("profiles.savedata");
			string inputStr = string.Empty;
			if (charsRead.Length>0){
				inputStr = charsRead[0];
			}
			print ("loading:");
			print (inputStr);
			for (int i = 0; i<inputStr.Length; i++){
				
				if (inputStr.Substring(i,1)=="|"){
					
					// The two steps skip the | and the $ that follows it, landing on the first
					// character of the name.
					i++;
					i++;
					GameObject newProfile=new GameObject();
					
					
					newProfile.AddComponent<CharacterProfile>();
					
					
					string CHARANAME = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						CHARANAME+=inputStr.Substring(i,1);
						i++;
					}
					
					// Each step past a field skips its closing $. A record missing a $ runs
					// Substring past the end and throws.
					i++;
					
					string MODELTYPE = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						MODELTYPE+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR1_R = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR1_R+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR1_G = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR1_G+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR1_B = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR1_B+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR2_R = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR2_R+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR2_G = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR2_G+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR2_B = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR2_B+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR3_R = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR3_R+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR3_G = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR3_G+=inputStr.Substring(i,1);
						i++;
					}
					i++;
					
					string COLOUR3_B = string.Empty;
					while (inputStr.Substring(i,1)!="$"){
						COLOUR3_B+=inputStr.Substring(i,1);
						i++;
					}
					
					// int.Parse throws a FormatException if the field holds anything but an
					// integer.
					int TYPE = int.Parse(MODELTYPE);
					
					Color col1 = new Color();
					Color col2 = new Color();
					Color col3 = new Color();
					
					col1.r = String2Float(COLOUR1_R);
					col1.g = String2Float(COLOUR1_G);
					col1.b = String2Float(COLOUR1_B);
					
					col2.r = String2Float(COLOUR2_R);
					col2.g = String2Float(COLOUR2_G);
					col2.b = String2Float(COLOUR2_B);
					
					col3.r = String2Float(COLOUR3_R);
					col3.g = String2Float(COLOUR3_G);
					col3.b = String2Float(COLOUR3_B);
					
					newProfile.GetComponent<CharacterProfile>().charaName = CHARANAME;
					newProfile.GetComponent<CharacterProfile>().colour1 = col1;
					newProfile.GetComponent<CharacterProfile>().colour2 = col2;
					newProfile.GetComponent<CharacterProfile>().colour3 = col3;
					newProfile.GetComponent<CharacterProfile>().modelType = TYPE;
					
					// Making the profile a child is what lets RebuildProfiles and SaveProfiles
					// find it.
					newProfile.transform.parent = transform;
				}
			}
			RebuildProfiles();
		}
	}
	
	private string Float2String(float theCol){
		
		string retStr = string.Empty;
		//theCol 1.2, or whatever, we need 0 to 999
		theCol*=1000;
		theCol = Mathf.Round(theCol);//and round it off
		
		// For example, 0.5 becomes 500 and pads to 0500, while 1 becomes 1000.
		retStr = ((int)theCol).ToString();
		while (retStr.Length<4){
			retStr = "0"+retStr;
		}
		return retStr;
	}
	private float String2Float(string theString){
		
		float retVal = 0;
		
		// Leading zeros parse normally, so 0500 gives 500 and then 0.5.
		retVal = int.Parse(theString);
		
		retVal/=1000;
		
		return retVal;
	}
}

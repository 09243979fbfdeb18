/*
 * Lets the player rebind the seven bonus hotkeys. Each ChangeableKeys value indexes both
 * keyTransforms and usedKeyCodes, and each binding is stored in PlayerPrefs as an int under the
 * enum name. A button click selects and highlights a key. Update then binds the next key pressed
 * unless another entry already uses it.
 */
using UnityEngine;



public class KeyboardOptionsControl : BaseMenu {

	
	/// <summary>
	/// None is -1 and means that no key is waiting for a new binding.
	/// </summary>
	public enum ChangeableKeys{
		ExplodeAllKey,
		GuideRocketKey,
		LaserKey,
		MultiLaserKey,
		RocketDoubleKey,
		SateliteKey,
		BonusCollector,
		None=-1
	}
	
	public Transform[] keyTransforms;
	
	private ChangeableKeys activeKey=ChangeableKeys.None;
	private KeyCode[] usedKeyCodes;
	
	private void Awake () {
		usedKeyCodes=new KeyCode[keyTransforms.Length];
	}
	
	void OnEnable(){
	
		for(int i=0;i<keyTransforms.Length;i++){
		
			// A key with no saved preference reads as 0, which is KeyCode.None.
			usedKeyCodes[i]=(KeyCode)PlayerPrefs.GetInt(((ChangeableKeys)i).ToString());
			
			string strKeyCodes=usedKeyCodes[i].ToString();
			
			keyTransforms[i].GetComponent<GUITextController>().SetText(strKeyCodes);
			UpdateCollider(i,strKeyCodes.Length);
		}
	}

	private void Update () {
		
		// activeKey is not cleared after a binding, so every later key press tries to rebind the
		// same entry.
		if(activeKey!=ChangeableKeys.None){
			KeyCode key=FetchKey();
			if(key!=KeyCode.None){
				
				if(IsAvaibleKeyCode(key)){
					
					usedKeyCodes[(int)activeKey]=key;
					keyTransforms[(int)activeKey].GetComponent<GUITextController>().SetText(key.ToString());
					PlayerPrefs.SetInt(activeKey.ToString(),(int)key);
					
					UpdateCollider((int)activeKey,key.ToString().Length);
				}
				else{
					MenuControls.instance.ShowMessageBox("This key is used");
				}
				
			}
		}
	}
	
	private void UpdateCollider(int indexOfKeycodeTransforms,int textLength){
		BoxCollider boxColl=keyTransforms[indexOfKeycodeTransforms].gameObject.GetComponent<BoxCollider>();
		// Each character of the key name adds 0.25 units to the button's clickable width.
		boxColl.size=new Vector3(textLength*0.25f,boxColl.size.y,boxColl.size.z);
	}
	
	private bool IsAvaibleKeyCode(KeyCode checkingKeycode){
		for(int i=0;i<usedKeyCodes.Length;i++){
			// The selected entry's own key counts as used, so pressing the key it already has
			// shows the message.
			if(usedKeyCodes[i]==checkingKeycode) return false;
		}
		return true;
	}
	
	/// <summary>
	/// Checks key codes 0 to 127 and then Keypad0 to 296, and returns the first one pressed this
	/// frame, or None.
	/// </summary>
	private KeyCode FetchKey(){
		for(int i=(int)KeyCode.None;i<128;i++){
			if(Input.GetKeyDown((KeyCode)i)) return (KeyCode)i;
		}
		
		for(int j=(int)KeyCode.Keypad0;j<297;j++){
			if(Input.GetKeyDown((KeyCode)j)) return (KeyCode)j;
		}
		return KeyCode.None;
	}
	
	public void BonusKeycodeBtnClicked(int keyInt){
		activeKey=(ChangeableKeys)keyInt;
		for(int i=0;i<keyTransforms.Length;i++){
			keyTransforms[i].renderer.material.color=(keyInt==i)?new Color(1.0f,0.0f,0.0f,1.0f):new Color(1.0f,1.0f,1.0f,1.0f);
		}
	}
	
	public void KeyboardOptionsOkBtnClicked(){
		MenuControls.instance.SetMenuActivity(MenuControls.Menus.OptionsMenu,true,MenuControls.Menus.None);
	}
}

/*
 * Turns keyboard input into a level name shown on a TextMesh, with a blinking "_" cursor that is
 * stored as the last character of _nameLevel while it is visible. setMode switches editing on and
 * off and adds or removes the cursor. While editing, Update reads typed characters, applies
 * backspace or appends, then toggles the cursor on a timer. Because the cursor may sit in the
 * string, every edit checks _underscore first, and getNameLevel strips a trailing "_" before
 * handing out the name.
 */
using UnityEngine;

public class ChangeNameLevel : MonoBehaviour {
	
	public TextMesh _textMesh;
	
	private string _nameLevel = string.Empty;
	
	private bool _editMode;
	
	public int _maxLength;
	private float _underscoreTimeStamp;
	private float _underscoreTime = 2;
	private bool _underscore;
	// Use this for initialization
	void Start () {
		_underscoreTimeStamp = 0;
		// Replaces the field's initial 2 with half a second per cursor phase.
		_underscoreTime = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if(_editMode) {
			foreach (char letter in Input.inputString) {
				
				// Character 8 is backspace.
				if(letter == 8) { 
					// The length checks leave the cursor out, so at least one real character must
					// remain: "ab_" becomes "a_", but "a_" is left as it is.
					if((!_underscore && _nameLevel.Length > 0) || (_underscore && _nameLevel.Length - 1 > 0)) {
						if(_underscore) {
							_nameLevel = _nameLevel.Substring(0, _nameLevel.Length - 2);
							_nameLevel = _nameLevel.Insert(_nameLevel.Length, "_");
						} else {
							_nameLevel = _nameLevel.Substring(0, _nameLevel.Length - 1);
						}
					}
				} else {
					// The cursor does not count toward _maxLength: with a maximum of 3, "ab_"
					// accepts "c" and becomes "abc_".
					if((!_underscore && _nameLevel.Length < _maxLength) || (_underscore && _nameLevel.Length - 1 < _maxLength)) {
						if(_underscore) {
							_nameLevel = _nameLevel.Substring(0, _nameLevel.Length - 1);
							_nameLevel = _nameLevel.Insert(_nameLevel.Length, string.Empty + letter);
							_nameLevel = _nameLevel.Insert(_nameLevel.Length, "_");
						} else {
							_nameLevel = _nameLevel.Insert(_nameLevel.Length, string.Empty + letter);	
						}
					}
				}
			}
			
			_underscoreTimeStamp += Time.deltaTime;
			// Each time the timer passes the interval, the cursor is removed or added, which makes
			// it blink.
			if(_underscoreTimeStamp > _underscoreTime) {
				_underscoreTimeStamp = 0;
				if(_underscore) {
					_nameLevel = _nameLevel.Substring(0, _nameLevel.Length - 1);
					_underscore = false;
				} else {
					_nameLevel = _nameLevel.Insert(_nameLevel.Length, "_");
					_underscore = true;
				}
			}
			
			_textMesh.text = _nameLevel;
			
			
		}
	}
	
	public void setMode(bool editMode) {
		_editMode = editMode;
		if(_editMode) {
			_nameLevel = _nameLevel.Insert(_nameLevel.Length, "_");
			_underscore = true;
			_underscoreTimeStamp = 0;
		} else {
			if(_underscore) {
				_nameLevel = _nameLevel.Substring(0, _nameLevel.Length - 1);
				_underscore = false;
			}
		}
		_textMesh.text = _nameLevel;
	}
	
	public string getNameLevel() {
		if(_nameLevel.Length > 0 && _nameLevel.Substring(_nameLevel.Length - 1) == "_") {
			return _nameLevel.Substring(0, _nameLevel.Length - 1);
		} else {
			return _nameLevel;
		}
	}
	
	public void setNameLevel(string nameLevel) {
		_nameLevel = nameLevel;
	}
}

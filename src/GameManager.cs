/*
 * Persistent singleton holding progress, scores and coins across scenes. Start sizes the score
 * table, then loadGame restores it from PlayerPrefs and derives the furthest unlocked world and
 * level. During play, startLevel parses the level name, items add score and coins, and endGame
 * saves and advances progress. OnLevelWasLoaded plays music, shows an interstitial ad on every
 * third world-select visit, and fetches the scene's LevelManager, which the pause and end-game
 * calls need.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	//Debe de ir en sincronia a cada nivel de Unity Escena
	public enum Escenas{
		/// <summary>
		/// The -1 value marks no target scene. The remaining values are cast to build indices.
		/// </summary>
		eNinguna = -1,
		eCargando,
		eMenuPrincipal,
		eOpciones,
		eSeleccionMundo,
		eSeleccionNivel,
		eJuego
	};
	public int _numWorlds;
	public int _numLevelPerWorlds;
	int _world = 1;
	int _level;
	/// <summary>
	/// The table is 1-based in both dimensions. Row 0 and column 0 are never filled.
	/// </summary>
	int[][] _highScore;
	int _currentWorld = 1;
	int _currentLevel = 1;
	int _currentHighScore = 0;
	int _currentCoins = 0;
	int _worldSelected = 0;
	string _currentLevelName;
	static GameManager _instance;
	LevelManager _levelManager;
	int _showPubli;

	public static GameManager getPTR(){
		return _instance;
	}

	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		_instance = this;
		_highScore = new int[_numWorlds+1][];
		for (int i=1; i<=_numWorlds; i++) {
			_highScore[i] = new int[_numLevelPerWorlds+1];
		}
		loadGame ();
	}

	public int getHighScoreByWorldAndLevel (int world,int level)
	{
		return _highScore [world] [level];
	}

	public int getWorldSelected ()
	{
		return _worldSelected;
	}

	public void setWorldSelected (int world)
	{
		_worldSelected = world;
	}

	public int getWorld ()
	{
		return _world;
	}

	public int getLevel ()
	{
		return _level;
	}

	public int getNumLevelsPerWorld ()
	{
		return _numLevelPerWorlds;
	}

	/// <summary>
	/// Worlds before the unlocked one count as fully complete, and later worlds count as zero.
	/// </summary>
	public int getLevelsCompleteAtWorld (int world)
	{
		if (world == _world) {
			return _level;
		} else if (world < _world) {
			return _numLevelPerWorlds;
		} else {
			return 0;
		}

	}

	public void startLevel (string levelName)
	{
		_currentLevelName = levelName;
		// Reads single digits from fixed positions: "level2-3" gives world 2 and level 3.
		// Two-digit numbers do not parse.
		_currentWorld = System.Convert.ToInt32 (levelName.Substring (5, 1));
		_currentLevel = System.Convert.ToInt32 (levelName.Substring (7, 1));
		_currentHighScore = 0;
	}

	public string getCurrentNameLevel (bool separate=false)
	{
		if (!separate) {
			return _currentLevelName;
		} else {
			// Turns "level2-3" into "level 2-3".
			return _currentLevelName.Substring (0, 5) + " " + _currentLevelName.Substring (5, 3);
		}
	}

	public string getNextNameLevel (bool separate=false)
	{
		// Advances the current world and level in place, wrapping past the last world to 1, and
		// returns the new name.
		_currentLevel++;
		if (_currentLevel > _numLevelPerWorlds) {
			_currentLevel = 1;
			_currentWorld++;
		}
		if (_currentWorld > _numWorlds) {
			_currentWorld = 1;
		}
		
		return "level" + _currentWorld + "-" + _currentLevel;
	}

	public int getCurrentHighScore ()
	{
		return _currentHighScore;
	}

	public void addCurrentHighScore (int points)
	{
		_currentHighScore += points;
	}

	public int getCurrentCoins ()
	{
		return _currentCoins;
	}

	public void addCoins (int coins=1)
	{
		_currentCoins += coins;
		// Uses an equality check: at 20 coins the counter resets to 0 and the player gains health.
		if (_currentCoins == 20) {
			_currentCoins = 0;
			GameObject.FindWithTag("Player").GetComponent<Health>().addHealth();
		}
	}
	public bool isInPause ()
	{
		return _levelManager.isInPause ();
	}

	public void menuPause() {
		_levelManager.menuPause ();
	}

	public void endGame (bool victory)
	{
		Time.timeScale = 0;
		if (victory) {
			// Saves before the unlock step, so the score is stored under the level just played.
			saveGame ();
			_levelManager.menuVictoria ();
			// Progress moves only when the finished level is the furthest unlocked one. Replaying
			// an earlier level leaves it unchanged.
			if(_currentWorld==_world && _currentLevel == _level){
				_level++;
				if(_level> _numLevelPerWorlds){
					_level=1;
					_world++;
				}
			}
		} else {
			_levelManager.menuDerrota ();
		}
	}

	public void resetSaveData ()
	{
		PlayerPrefs.SetInt ("coins", 0);
		for (int i=1; i<=_numWorlds; i++) {
			for (int j=1; j<=_numLevelPerWorlds; j++) {
				_highScore [i][j] = 0;
				PlayerPrefs.SetInt ("level" + i + "-" + j, 0);
			}
		}
		_currentCoins = 0;
		_world = 1;
		_level = 1;
	}

	void loadGame ()
	{
		_currentCoins = PlayerPrefs.GetInt ("coins");
		for (int i=1; i<=_numWorlds; i++) {
			for (int j=1; j<=_numLevelPerWorlds; j++) {
				_highScore [i][j] = PlayerPrefs.GetInt ("level" + i + "-" + j);
				// Keys are read in order, so the furthest level with a positive score ends up in
				// _world and _level.
				if(_highScore [i][j]>0){
					_world=i;
					_level=j;
				}
			}
		}
		//poder jugar al siguiente nivel
		_level++;
		if (_level > _numLevelPerWorlds) {
			_level =1;
			_world++;
		}
		if (_world > _numWorlds) {
			_world =1;
		}

	}

	void saveGame ()
	{
		PlayerPrefs.SetInt ("coins", _currentCoins);
		if (_currentHighScore > _highScore [_currentWorld][_currentLevel]) {
			_highScore [_currentWorld][_currentLevel] = _currentHighScore;
		}
		if (_highScore [_currentWorld][_currentLevel] == 0) {
			// A cleared level with 0 points still stores 50, so loadGame sees it as completed.
			_highScore [_currentWorld][_currentLevel] = 50;
		}
		PlayerPrefs.SetInt ("level" + _currentWorld + "-" + _currentLevel, _highScore [_currentWorld][_currentLevel]);
	}
	void OnLevelWasLoaded(int level){
		if(!audio.isPlaying){
			audio.Play ();
		}
		Escenas escena= (Escenas)level;
		if(escena==Escenas.eSeleccionMundo){
			// _showPubli starts at 0, so the ad shows on the 1st, 4th, 7th and later visits.
			if(_showPubli%3==0){
						
			AdmobAd.Instance().LoadInterstitialAd();
							AdmobAd.Instance().ShowInterstitialAd();
					}

					_showPubli++;

		}
		if(escena==Escenas.eJuego){
			audio.Stop();
			// isInPause, menuPause and endGame use this reference, so they need a game scene to
			// have loaded first.
			_levelManager = GameObject.FindWithTag("levelManager").GetComponent<LevelManager>();
		}
	}
}

/*
 * Binds one HUD element by its `_yoSoy` kind. On-screen buttons forward press and release to the
 * player's InputManager. Labels are filled at start and then refreshed every frame from
 * GameManager or the player's Health. The pause button stops time and opens the pause menu. The
 * input and health kinds need an object tagged "Player" when Start runs.
 */
using UnityEngine;

public class ElementoHUD : MonoBehaviour
{
    public enum ElementosHUD
    {
        eNone,
        ePad,
        ePause,
        eJump,
        eShoot,
        eHighScore,
        eRight,
        eLeft,
        eHealth,
        eCoin,
        eWorld
    }

    public ElementosHUD _yoSoy;

    UILabel _label;

    InputManager _input;

    Health _playerHealth;

    // Use this for initialization
    void Start ()
    
    {
        // Caches only what the chosen kind uses, so fields belonging to other kinds stay null.
        switch (_yoSoy)
        {
            case ElementosHUD.eJump:
            case ElementosHUD.eShoot:
            case ElementosHUD.eRight:
            case ElementosHUD.eLeft:
                _input = GameObject.FindWithTag("Player").GetComponent<InputManager>();
                break;

            case ElementosHUD.eWorld:
                _label = gameObject.GetComponent<UILabel>();
                _label.text = GameManager.getPTR().getCurrentNameLevel(true);
                break;

            case ElementosHUD.eHighScore:
                _label = gameObject.GetComponent<UILabel>();
                _label.text = GameManager.getPTR().getCurrentHighScore().ToString();
                break;

            case ElementosHUD.eCoin:

                _label = gameObject.GetComponent<UILabel>();
                _label.text = GameManager.getPTR().getCurrentCoins().ToString();
                break;
            
            case ElementosHUD.eHealth:

                _playerHealth = GameObject.FindWithTag("Player").GetComponent<Health>();
                _label = gameObject.GetComponent<UILabel>();

                _label.text = GameManager.getPTR().getCurrentHighScore().ToString();
                break;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        switch (_yoSoy)
        {
            case ElementosHUD.eHighScore:
                string highScore = string.Empty;
                int highScoreValue = GameManager.getPTR().getCurrentHighScore();
                
                // Pads the score with zeros to six digits, so 42 becomes "000042". Values of
                // 100000 or more are shown unpadded.
                if (highScoreValue < 10)
                    highScore = "00000" + highScoreValue;
                else if (highScoreValue < 100)
                    highScore = "0000" + highScoreValue;
                else if (highScoreValue < 1000)
                    highScore = "000" + highScoreValue;
                else if (highScoreValue < 10000)
                    highScore = "00" + highScoreValue;
                else if (highScoreValue < 100000)
                    highScore = "0" + highScoreValue;
                else
                    highScore = highScoreValue.ToString();
                
                _label.text = highScore;

                break;

            case ElementosHUD.eHealth:
                _label.text = _playerHealth.getHealth().ToString();
                break;

            case ElementosHUD.eCoin:
                _label.text = GameManager.getPTR().getCurrentCoins().ToString();
                break;

            case ElementosHUD.eWorld:
                _label.text = GameManager.getPTR().getCurrentNameLevel(true);
                break;
        }
	}

    void OnPress(bool isDown)
    {
        // isDown is passed straight through, so an input flag is true while its button is held and
        // false once it is released. Kinds not listed, such as the labels, ignore presses.
        switch (_yoSoy)
        {
            case ElementosHUD.eShoot:
                _input.setShoot(isDown);
                break;

            case ElementosHUD.eJump:
                _input.setJump(isDown);
                break;

            case ElementosHUD.eLeft:
                _input.setLeft(isDown);
                break;

            case ElementosHUD.eRight:
                _input.setRight(isDown);
                break;

            case ElementosHUD.ePause:
                // Stopping time here lasts until a BotonPopUp button is released, which sets the
                // time scale back to 1.
                Time.timeScale = 0;
                GameManager.getPTR().menuPause();
                break;
        }
    }
}

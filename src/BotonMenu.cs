/*
 * Runs the menu buttons. Each button's `_boton` kind decides what it does at start, every frame
 * and on release. At start, a level button is locked if it lies beyond the progress GameManager
 * reports: its `_level` is cleared and its "Candado" child is shown. World entries get a label
 * showing completed levels out of the level count. On release, the world button stores the chosen
 * world in GameManager, and the level button instantiates its LoadLevel prefab and keeps the
 * loaded result alive before the game scene loads. The logo loads the main menu once its
 * one-second countdown runs out.
 */
using UnityEngine;

public class BotonMenu : MonoBehaviour
{
    public enum Botones
    {
        eJugar,
        eLevelX,
        eWorldXLogo,
        eOpciones,
        eIrAEscena,
        eWorldXButton,
        eLogo
    }

    /// <summary>
    /// Chooses which branch Start, Update and OnPress take for this object.
    /// </summary>
    public Botones _boton;

    public GameManager.Escenas _indiceDeEscenaAIr;

    public LoadLevel _level;

    float _timeStamp;

	void Start ()
    {
        switch (_boton)
        {
            case Botones.eLevelX:
                // The seventh character of the object's name is parsed as a single digit. Only
                // levels 0 to 9 can be read, and a name shorter than seven characters or a
                // non-digit throws.
                int level = System.Convert.ToInt32(gameObject.name.Substring(6, 1));
                int world = GameManager.getPTR().getWorldSelected();

                // In the world reached so far, only levels above the reached level are locked.
                // Every level of a later world is locked, and earlier worlds stay open. Setting
                // `_level` to null is what makes OnPress ignore the button.
                if (world == GameManager.getPTR().getWorld())
                {
                    if (level > GameManager.getPTR().getLevel())
                    {
                        _level = null;
                        gameObject.transform.Find("Candado").gameObject.SetActive(true);
                    }
                }
                else if(world > GameManager.getPTR().getWorld())
                {
                    _level = null;
                    gameObject.transform.Find("Candado").gameObject.SetActive(true);
                }

                break;

            case Botones.eWorldXLogo:

                // Renames the object "World 0" plus the selected world. That seven-character
                // prefix puts the world digit at index 7, where WorldAux reads it.
                name = "World 0" + GameManager.getPTR().getWorldSelected();
                WorldAux();
                break;

            case Botones.eWorldXButton:

                WorldAux();

                break;

            case Botones.eLogo:

                _timeStamp = 1;

                break;
        }
	}

    private void WorldAux()
    {
        // Builds text such as "World 2  ( 3 / 5 )" for world 2 with 3 of its 5 levels complete.
        string world = "World " + name.Substring(7, 1);

        world += "  ( " + GameManager.getPTR().getLevelsCompleteAtWorld(System.Convert.ToInt32(name.Substring(7, 1)));

        world += " / " + GameManager.getPTR().getNumLevelsPerWorld() + " )";

        gameObject.GetComponentInChildren<UILabel>().text = world;
    }

    void Update()
    {
        // Only the logo sets a countdown. For other buttons `_timeStamp` stays 0, so the switch
        // runs every frame but matches no case.
        if (_timeStamp > 0)
        {
            _timeStamp -= Time.deltaTime;
        }
        else
        {
            switch (_boton)
            {
                case Botones.eLogo:
                    Application.LoadLevel((int)GameManager.Escenas.eMenuPrincipal);
                    break;
            }
        }
    }

    void OnPress(bool isDown)
    {
        // Acts on release only, so holding a button does nothing until the touch lifts.
        if (isDown)
            return;

        switch (_boton)
        {
            case Botones.eWorldXButton:
                GameManager.getPTR().setWorldSelected(System.Convert.ToInt32(name.Substring(7, 1)));
                Application.LoadLevel((int)GameManager.Escenas.eSeleccionNivel);
                break;

            case Botones.eLevelX:
                if (_level != null)
                {
                    LoadLevel level = ((GameObject)Instantiate(_level.gameObject, Vector3.zero, Quaternion.identity)).GetComponent<LoadLevel>();
                    
                    // The object returned by loadLevel is marked to survive the scene load that
                    // follows. The selected world is passed to it as a string.
                    DontDestroyOnLoad(level.loadLevel(name, GameManager.getPTR().getWorldSelected().ToString()));

                    Application.LoadLevel((int)GameManager.Escenas.eJuego);
                }
                break;
            case Botones.eOpciones:
                
                Application.LoadLevel((int)GameManager.Escenas.eOpciones);
                break;

            case Botones.eJugar:

                Application.LoadLevel((int)GameManager.Escenas.eJuego);
                break;

            case Botones.eIrAEscena:
                Application.LoadLevel((int)_indiceDeEscenaAIr);
                break;
        }
    }
}

/*
 * Handles the pause and end-of-level pop-up buttons. Continue hides the pop-up and shows the
 * object held in `_auxGameObject` again. Retry and next level build a LoadLevel from the prefab in
 * `_auxGameObject`, destroy the current object tagged "level", and reload the game scene. Exit
 * destroys that object and returns to world select.
 */
using UnityEngine;

public class BotonPopUp : MonoBehaviour
{
    public enum BotonesMenuPause
    {
        eContinue,
        eRetry,
        eExit,
        eNextLevel
    }

    public BotonesMenuPause _boton;
    /// <summary>
    /// Its meaning depends on the button: the menu to show again for continue, and a LoadLevel
    /// prefab for retry and next level.
    /// </summary>
    public GameObject _auxGameObject;

    void OnPress(bool isDown)
    {
        if (isDown)
            return;

        // Time scale goes back to 1 before any branch, undoing the 0 set by the pause button, so
        // resuming or any scene load runs at normal speed.
        Time.timeScale = 1;
        switch (_boton)
        {
            case BotonesMenuPause.eNextLevel:

                LoadLevel level = ((GameObject)Instantiate(_auxGameObject, Vector3.zero, Quaternion.identity)).GetComponent<LoadLevel>();
                Destroy(GameObject.FindWithTag("level"));

                DontDestroyOnLoad(level.loadLevel(GameManager.getPTR().getNextNameLevel(false)));

                Application.LoadLevel((int)GameManager.Escenas.eJuego);

                break;
            case BotonesMenuPause.eContinue:

                _auxGameObject.SetActive(true);
                transform.parent.gameObject.SetActive(false);

                break;

            case BotonesMenuPause.eRetry:

                LoadLevel levelRetry = ((GameObject)Instantiate(_auxGameObject, Vector3.zero, Quaternion.identity)).GetComponent<LoadLevel>();

                Destroy(GameObject.FindWithTag("level"));

                DontDestroyOnLoad(levelRetry.loadLevel(GameManager.getPTR().getCurrentNameLevel(false)));

                Application.LoadLevel((int)GameManager.Escenas.eJuego);

                break;

            case BotonesMenuPause.eExit:
                
                Destroy(GameObject.FindWithTag("level"));
                
                Application.LoadLevel((int)GameManager.Escenas.eSeleccionMundo);

                break;
        }
    }
}

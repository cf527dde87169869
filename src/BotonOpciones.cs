/*
 * Options-screen button: only the reset-save-data kind acts, asking GameManager to reset saved
 * progress.
 */
using UnityEngine;

public class BotonOpciones : MonoBehaviour
{
    public enum BotonesOpciones
    {
        eNone,
        eSound,
        eResetSaveData
    }

    public BotonesOpciones _yoSoy;

	void Start ()
    {
	    
	}

    void OnPress(bool isDown)
    {
        switch (_yoSoy)
        {
            case BotonesOpciones.eResetSaveData:

                GameManager.getPTR().resetSaveData();

                break;
        }
    }
}

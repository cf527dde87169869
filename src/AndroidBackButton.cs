using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	public GameManager.Escenas _indiceDeEscenaAIr;


	void Update ()
	{
		#if UNITY_ANDROID
		if(Input.GetKeyDown (KeyCode.Escape)){
			switch (_indiceDeEscenaAIr) {
			case GameManager.Escenas.eNinguna:
				Application.Quit();
				break;
			case GameManager.Escenas.eJuego:
				if(GameManager.getPTR().isInPause()){
					Time.timeScale=1;
					Destroy(GameObject.FindWithTag("level"));
					Application.LoadLevel((int)GameManager.Escenas.eSeleccionMundo);
					break;
				}
				Time.timeScale=0;
				GameManager.getPTR().menuPause();
				break;
			default:
				Application.LoadLevel((int)_indiceDeEscenaAIr);
				break;
			}
		}
		#endif
	}
}

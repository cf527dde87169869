/*
 * Switches the in-game HUD (`_menuJuego`) off and one of the pause, victory or defeat pop-ups on.
 * Each switch loads and shows an interstitial ad first. isInPause reports whether the pause pop-up
 * is active.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject _menuJuego;
    public GameObject _menuPause;
    public GameObject _menuVictoria;
    public GameObject _menuDerrota;

    public void menuPause()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        AdmobAd.Instance().ShowInterstitialAd();
        
        _menuPause.SetActive(true);
        _menuJuego.SetActive(false);
    }

    public void menuVictoria()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        AdmobAd.Instance().ShowInterstitialAd();
        
        _menuVictoria.SetActive(true);
        _menuJuego.SetActive(false);
    }

    public void menuDerrota()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        AdmobAd.Instance().ShowInterstitialAd();
        
        _menuDerrota.SetActive(true);
        _menuJuego.SetActive(false);
    }

    /// <summary>
    /// Uses activeSelf, so only the pause object's own flag counts, not whether its parents are
    /// active.
    /// </summary>
    public bool isInPause()
    {
        return _menuPause.activeSelf;
    }

}

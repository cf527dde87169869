/*
 * Shows the saved high score of the selected world for the level whose digit is the seventh
 * character of the parent's name.
 */
using UnityEngine;

public class LevelHighScore : MonoBehaviour
{
    void Start()
    {
        int level = System.Convert.ToInt32(transform.parent.name.Substring(6, 1));

        if(enabled)
            GetComponent<UILabel>().text = GameManager.getPTR().getHighScoreByWorldAndLevel(GameManager.getPTR().getWorldSelected(), level).ToString();
    }
}

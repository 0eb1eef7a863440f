/*
 * Writes a ready-made score string into the assigned UI text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Text mScoreText;

    public void SetScore(string score)
    {
        mScoreText.text = score;
    }
}

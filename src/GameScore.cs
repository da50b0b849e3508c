/*
 * Holds one score object shared across scenes, created on first use. It loads the best score from
 * PlayerPrefs under "score" and saves it back whenever the current score passes it.
 */
using UnityEngine;

public class GameScore {

    private static GameScore gameScore;

    public int score;
    public int maxScore;

    private GameScore() {
        score = 0;
        maxScore = PlayerPrefs.GetInt("score", 0); 
    }

    public static GameScore instance() {

        if (gameScore == null) {
            gameScore = new GameScore();
        }
        return gameScore;
    }

    public void resetScore() {
        score = 0;
    }

    public void addScore() {
        score++;
        //保存最高分
        if (score > maxScore) {
            maxScore = score;
            //存储最高分
            PlayerPrefs.SetInt("score", maxScore);
        }
    }
}

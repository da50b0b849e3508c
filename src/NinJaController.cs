/*
 * Animates the hero sprite and ends the round once the object falls below y = -4.5. While
 * GameController is in state 3 it cycles spritesW, and otherwise spritesS, at 8 frames per second
 * from a running timer. The first frame below the line may show an ad and starts the game-over
 * sequence. On every frame below the line, the best-score and score texts are refreshed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class NinJaController : MonoBehaviour {

    //简单的动画实现
    public Sprite[] spritesW;
    public Sprite[] spritesS;
    //游戏结束界面
    public GameObject gameOver;
    //当前分数
    public Text txt_current;
    public Text txt_best;
    //控制相机抖动
    public CameraShake cameraShake;
    //控制游戏结束只处理一次
    private bool isGameOver = false;
    private SpriteRenderer sr;
    private float timer;
    //简单的动画实现 每秒帧数
    private int framesPerSecond = 8;

	// Use this for initialization
	void Start () {
        sr = GetComponent<SpriteRenderer>();
        
	}

	// Update is called once per frame
	void Update () {
        //时间计时器
        timer += Time.deltaTime;
        //0~n
        if (GameController.STATE_GAME == 3)
        {
            // Example: at a timer of 1.3 s and 8 fps the frame count is 10, which gives index 2
            // with 4 sprites.
            int index = (int)(timer / (1.0f / framesPerSecond)) % spritesW.Length;
            sr.sprite = spritesW[index];
        }
        else
        {
            int index = (int)(timer / (1.0f / framesPerSecond)) % spritesS.Length;
            sr.sprite = spritesS[index];
        }
        if (transform.localPosition.y <= -4.5f) {
            if (!isGameOver) {

                isGameOver = true;
                // Only rolls above 3 out of 0–4 show an ad, about one game over in four.
                if (UnityEngine.Random.Range(0f, 4f) > 3f) {
                    Advertisement.Show();
                }
                StartCoroutine(GameOverTask());
            
            }

            txt_best.text = "Best : " + GameScore.instance().maxScore;
            txt_current.text = "Score : " + GameScore.instance().score;

        }
	}

    IEnumerator GameOverTask() {
        // The camera shakes 0.2 s after the fall, and the game-over panel appears 0.1 s after
        // that.
        yield return new WaitForSeconds(0.2f);
        //摄像机抖动
        cameraShake.startShake();
        UIMainManager.instance.PlaySoundIndex(3);
        yield return new WaitForSeconds(0.1f); 
        gameOver.SetActive(true);
    }
}

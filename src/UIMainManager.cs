/*
 * Plays sounds and handles the home and restart buttons in the main scene. It publishes itself
 * through the static instance set in Awake, so other scripts can play clips by index. Home and
 * restart both play clip 4 and reset the score, stick list and game state before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMainManager : MonoBehaviour {

    //单例实例
    public static UIMainManager instance;
    public AudioSource audioMain;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //播放声音
    public void PlaySoundIndex(int index)
    {
        // The index must lie within clips. Playing swaps the single shared source's clip, so a new
        // sound cuts off the one still playing.
        audioMain.clip = clips[index];
        audioMain.Play();
    }

    //返回主菜单
    public void OnHomeButtonClick()
    {
        PlaySoundIndex(4);
        resetGameData();
        SceneManager.LoadScene("scene_start");
    }

    //重新开始游戏
    public void OnRestartButtonClick()
    {
        PlaySoundIndex(4);
        resetGameData();
        SceneManager.LoadScene("scene_main");
    }

    /// <summary>
    /// These values are static and would otherwise carry into the reloaded scene.
    /// </summary>
    private void resetGameData() {
        GameScore.instance().resetScore();
        GameController.arr_stick.Clear();
        GameController.STATE_GAME = 0;
    }

}

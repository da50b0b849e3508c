/*
 * Handles the start scene's sounds and start button. On Start it creates the background music
 * object once per run, and DontDestroyOnLoad keeps that object across scene loads. The static
 * IsHaveMusicBk flag outlives the scene, so returning to the start scene spawns no second copy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIStartManager : MonoBehaviour {

    public static UIStartManager instance = null;
    //背景音效 主背景音乐
    public AudioSource audioMain;
    public AudioClip[] clips;
    public GameObject MusicBk;

    // 是否已经有背景音乐
    public static bool IsHaveMusicBk;

    //复制出来的gameobj
    private GameObject clone;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        if (!IsHaveMusicBk) {
            clone = Instantiate(MusicBk, transform.position, transform.rotation);
            IsHaveMusicBk = true;
            DontDestroyOnLoad(clone);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //开始按钮
    public void OnStartButtonClick()
    {
        PlaySoundIndex(0);
        // Score and state are static and survive the previous round, so they are reset before the
        // main scene loads.
        GameScore.instance().resetScore();
        GameController.STATE_GAME = 0;
        SceneManager.LoadScene("scene_main");
    }

    //播放声音
    public void PlaySoundIndex(int index)
    {
        audioMain.clip = clips[index];
        audioMain.Play();
    }
}

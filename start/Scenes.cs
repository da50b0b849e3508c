using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Builds the two scenes that the scripts load, from the game's classes, with blank placeholder
/// sprites and clips named for their use.
/// </summary>
public static class Scenes {

    public static void Register() {
        Engine.scenes["scene_start"] = BuildStart;
        Engine.scenes["scene_main"] = BuildMain;
    }

    static void BuildStart() {
        GameObject musicBk = Engine.Prefab("MusicBk");
        AudioSource music = musicBk.AddComponent<AudioSource>();
        music.clip = new AudioClip("music_bk");
        music.loop = true;

        GameObject ui = new GameObject("UIStartManager");
        UIStartManager manager = ui.AddComponent<UIStartManager>();
        manager.audioMain = ui.AddComponent<AudioSource>();
        manager.clips = Clips("click");
        manager.MusicBk = musicBk;
        ui.AddComponent<ShareRateCS>();
        ui.AddComponent<DoubleClickToQuit>();
    }

    static void BuildMain() {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        CameraShake cameraShake = camera.AddComponent<CameraShake>();

        GameObject ui = new GameObject("UIMainManager");
        UIMainManager sounds = ui.AddComponent<UIMainManager>();
        sounds.audioMain = ui.AddComponent<AudioSource>();
        sounds.clips = Clips("stick_grow", "stick_down", "landed", "fall", "click");
        ui.AddComponent<ShareRateCS>();
        ui.AddComponent<DoubleClickToQuit>();

        // MoveWall wraps a wall from -13.5616 to 20.5, so two walls as wide as half that span stay tiled.
        for (int i = 0; i < 2; i++) {
            GameObject wall = Art(new GameObject("wall"), "wall", 17.0308f, 20f, new Vector3(17.0308f * i, 0, 0));
            wall.tag = "wall";
            wall.AddComponent<MoveWall>();
        }

        GameObject bars = new GameObject("BarController");
        BarController barController = bars.AddComponent<BarController>();
        barController.pre_bars = Enumerable.Range(0, 9).Select(i => Bar(Engine.Prefab("bar" + i), 0.5f + 0.2f * i, 0)).ToArray();
        // The hero stands 0.66 in from bar_right's right edge, at x -3 where the scroll brings it back.
        GameObject barRight = Bar(new GameObject("bar_right"), 1.5f, -3.09f);
        GameObject barRandFirst = Bar(new GameObject("bar_randFirst"), 1.5f, 1.2f);

        GameObject hero = Art(new GameObject("hero"), "stand0", 0.6f, 0.8f, new Vector3(-3, -3.7f, 0));
        NinJaController ninja = hero.AddComponent<NinJaController>();
        ninja.spritesW = Frames("walk", 4);
        ninja.spritesS = Frames("stand", 2);
        ninja.gameOver = new GameObject("GameOver");
        ninja.txt_current = new GameObject("txt_current").AddComponent<Text>();
        ninja.txt_best = new GameObject("txt_best").AddComponent<Text>();
        ninja.gameOver.SetActive(false);
        ninja.cameraShake = cameraShake;

        // A square stick: the scale grows it along y, 0.04 a frame, so a hold of one to two
        // seconds reaches 2.5 to 5 from the platform's edge.
        GameObject stick = Art(Engine.Prefab("p_stick"), "stick", 0.1f, 0.1f, Vector3.zero);
        stick.tag = "stick";
        stick.AddComponent<DestoryObject>();

        GameObject game = new GameObject("GameController");
        GameController controller = game.AddComponent<GameController>();
        controller.txt_score = new GameObject("txt_score").AddComponent<Text>();
        controller.p_stick = stick;
        controller.tran_hero = hero.transform;
        controller.go_barController = bars;
        controller.bar_right = barRight;
        controller.bar_randFirst = barRandFirst;
    }

    static GameObject Art(GameObject go, string sprite, float width, float height, Vector3 position) {
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite, width, height);
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Bar(GameObject go, float width, float x) {
        Art(go, "bar", width, 4.8f, new Vector3(x, -6.5f, 0)).tag = "bar";
        go.AddComponent<DestoryObject>();
        return go;
    }

    static Sprite[] Frames(string name, int count) {
        return Enumerable.Range(0, count).Select(i => new Sprite(name + i, 0.6f, 0.8f)).ToArray();
    }

    static AudioClip[] Clips(params string[] names) {
        return names.Select(n => new AudioClip(n)).ToArray();
    }
}

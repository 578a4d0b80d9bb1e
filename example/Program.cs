// The start: plays the engine's part for one level of the free version. It builds the level scene
// from the game's classes, runs frames, delivers what the physics engine would (a jump command, an
// enemy's hit, the hammer's blows) and prints what the game did.
using System;
using System.Linq;
using BlogModule;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        SceneManager.scenesInBuild.AddRange(new[] { "Splash", "Menu", "Game" });
        LevelScene scene = LevelScene.Build();
        CharacterHP hp = scene.Player.GetComponent<CharacterHP>();
        Rigidbody2D body = scene.Player.GetComponent<Rigidbody2D>();

        Engine.Run(1f);
        Console.WriteLine("== Level " + scene.LevelManager.Title.text + " / " + scene.LevelManager.SubTitle.text + ", map " + scene.LevelManager.MapSize.x + "x" + scene.LevelManager.MapSize.y);
        Console.WriteLine("== Player HP " + hp.CurrentHP + "/" + hp.MaxHP + ", camera at " + scene.Camera.transform.position);

        scene.Player.GetComponent<PlayerDispatcher>().CommandRequested.Invoke(Command.Jump);
        Console.WriteLine("== Jumped: vertical speed " + body.velocity.y);
        Engine.Run(1f);

        scene.Player.SendMessage("OnTriggerEnter2D", scene.Enemy.GetComponent<Collider2D>());
        Console.WriteLine("== The boar hit the player: HP " + hp.CurrentHP + "/" + hp.MaxHP);
        Engine.Run(1.5f);

        scene.Enemy.SendMessage("OnTriggerEnter2D", scene.Hammer.GetComponent<Collider2D>());
        Console.WriteLine("== The hammer hit the boar: dead " + scene.Enemy.GetComponent<EnemyDeath>().dead + ", score " + PlayerPrefs.GetInt("currentscore"));
        Engine.Run(4f);

        scene.Boss.SendMessage("OnTriggerEnter2D", scene.Hammer.GetComponent<Collider2D>());
        Console.WriteLine("== The hammer hit the boss: dead " + scene.Boss.GetComponent<CharacterHP>().IsDead);
        Engine.Run(3f);
        scene.Rate.Close();
        Engine.Frame();

        LevelManager lm = scene.LevelManager;
        Console.WriteLine("== Win screen shown " + scene.WinScreen.activeInHierarchy + ": level " + lm.levelNr.GetComponent<Text>().text + " "
            + lm.ChapterNameRight.text + " / " + lm.LevelNameCenter.text + ", score " + lm.Score.GetComponent<Text>().text + ", time " + lm.TimeScore.GetComponent<Text>().text);
        Console.WriteLine("== Leaderboard row 1: " + PlayerPrefs.GetString("highscore_lvl1_spot_1_name") + " " + PlayerPrefs.GetInt("highscore_lvl1_spot_1")
            + " " + PlayerPrefs.GetString("highscore_lvl1_spot_1_time"));
        Console.WriteLine("== Achievements awarded: " + string.Join(", ", AchievementManager.INSTANCE.GetAllCompletedAchievements().Select(a => a.NAME)));
        Console.WriteLine("== Time scale " + Time.timeScale + ", blur on " + lm.Blur.enabled);
        Console.WriteLine("== " + TransformExtension.MOTD() + " The level root holds: " + string.Join(", ", scene.LevelRoot.transform.GetAllChildsRecursively().Select(o => o.name)));
        Application.Quit();
    }
}

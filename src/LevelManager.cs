/*
 * Builds and runs one level scene and handles its completion. Start loads the static LevelData
 * chosen before the scene loaded, or the Inspector level if none was set. LoadLevel spawns the
 * parallax and background prefabs and calls PrepareLevel, which loads the SpriteTile map and turns
 * tile layers into platforms, spawned blocking objects, spike damage sources and animated tiles.
 * CompleteLevel fades to black, shows the rate popup and win screen, records a top-five
 * leaderboard in PlayerPrefs and resets per-run counters. ExitToMenu then moves on to the next
 * level or back to the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SpriteTile;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Random = System.Random;
using Firebase.Analytics;

using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LevelManager : Singleton<LevelManager>
{
	/// <summary>
	/// Static, so a level chosen before a scene load survives it; ExitToMenu writes it before
	/// reloading scene 2, and LoadLevel overwrites it.
	/// </summary>
	public static Level LevelData;
    [SerializeField]
	Level InspectorLevelData;

    /// <summary>
    /// Objects spawned by PrepareLevel; each call destroys and replaces them, so reloading a map
    /// does not duplicate the blocking blocks.
    /// </summary>
    public List<GameObject> RuntimeObjects = new List<GameObject>();

    /// <summary>
    /// True only while the completion fade runs; read through GetLevelComplete.
    /// </summary>
    bool levelComplete = false;

	[Header("Effects")]
	public GameObject Snow;

	[Header("Platforms")]
	public int PlatformLayer;
	public int EffectorSurfaceArc;

	[Header("Blocking Blocks")]
	public int			BlockingLayer;
	public SpriteTile.TileInfo	BlockingTile;
	public GameObject	BlockingPrefab;
		
	[Header("Spikes")]
	public int		SpikesTileLayer;
	public string	SpikesLayerName = "NeutralDamageSources";
	public int		SpikesDamage;

	[Header("Title Card")]
	public Text Title;
    public Text SubTitle;
    public string LevelNr;
    public int LevelID;
    public Image BlackFade;
    public float FadeoutTime;
	public Transform ParallaxParent;

    public List<AnimatedTileRange> Animated;

	public UnityEvent OnStart;
	public UnityEvent OnComplete;

	public CameraFollow CameraFollow;

    public Int2 MapSize;

    [Header("WinScreen Popup")]
    public GameObject PopupCamera;
    public GameObject SettingsScreen;
    public GameObject winscreen;
    public RatePopup rate;
    public GameObject Score;
    public GameObject TimeScore;
    public GameObject levelNr;

    public GameObject NewRecordBadge;
    public Text LevelNameCenter;
    public Text LevelNameRight;
    public Text ChapterNameRight;
    public List<UIInGameScoreElement> WinScreenScore;

    /// <summary>
    /// Finish time as a TimeSpan, set only if the player never died; it breaks ties against stored
    /// leaderboard times.
    /// </summary>
    private TimeSpan compareableTime;
    public BlurOptimized Blur;

	// Start is called before the first frame update
	public void Start ()
	{
        if (LevelData == null)
        {
            LoadLevel(InspectorLevelData);
        }
        else
        {
            LoadLevel(LevelData);
        }

		OnStart.Invoke();
	}

	void OnDisable ()
	{
	}

    [ContextMenu("complete")]
	public void CompleteLevel ()
	{
		Runestone.Reset();
		// The timer is paused before the fade, so the recorded time leaves out the fade.
		PlayerScore.TimerPaused = true;
		StartCoroutine(CompleteWithFadeOut());
	}

	public IEnumerator CompleteWithFadeOut ()
	{
		levelComplete = true;

		AchievementManager.INSTANCE.Score(FindObjectOfType<PlayerScore>().CurrentScore);
		AchievementManager.INSTANCE.CheckTime(FindObjectOfType<PlayerScore>().GetTimer());
		AchievementManager.INSTANCE.LevelFinished();

		float startTime = 0;
        
		Color alpha = new Color(0, 0, 0, 0);
		Color full = new Color(0, 0, 0, 1);

		OnComplete.Invoke();

		// startTime rises from 0 to 1 over FadeoutTime seconds of scaled time; with FadeoutTime 2
		// at 60 fps it grows by about 0.0083 per frame, about 120 frames.
		while (startTime < 1)
		{
			startTime += Time.deltaTime / FadeoutTime;
			BlackFade.color = Color.Lerp(alpha, full, startTime);

			yield return new WaitForEndOfFrame();
		}

		levelComplete = false;

        // The win screen is activated only when the rate popup calls back.
        rate.Show(() =>
        {
            winscreen.SetActive(true);
        });
        SettingsScreen.SetActive(false);
        PopupCamera.SetActive(true);

        AchievementManager.INSTANCE.ResetTempCounters();
         if (FindObjectOfType<AchievementShower>().slomoCoroutine != null){
        FindObjectOfType<AchievementShower>().StopCoroutine(FindObjectOfType<AchievementShower>().slomoCoroutine);
        }
        // Game time stops while the win screen is up; ExitToMenu restores timeScale to 1.
        Time.timeScale = 0f;

        // LevelNr "1" to "3" become Roman numerals; any other value shows "I".
        if (LevelData.LevelNr.Equals("1"))
        {
         levelNr.GetComponent<Text>().text = "I";
        }
        else if (LevelData.LevelNr.Equals("2"))
        {
         levelNr.GetComponent<Text>().text = "II";
        }
        else if (LevelData.LevelNr.Equals("3"))
        {
         levelNr.GetComponent<Text>().text = "III";
        }
        else{
         levelNr.GetComponent<Text>().text = "I";
        }
        LevelNameCenter.text = LevelNameRight.text = LevelData.LevelSubName;

        // The chapter name is the first space-separated word of LevelName.
        ChapterNameRight.text = LevelData.LevelName.Split(' ')[0];

        // Prefixing "00:" makes TimeSpan.Parse read a two-part time such as "01:23" as 00:01:23. A
        // player who died has the time cleared, so it is neither shown nor used for tie-breaking.
        if (!Player.HasDiedOnce)
        {
            string testTime = "00:" + PlayerScore.timeText;
            compareableTime = TimeSpan.Parse(testTime);
        }
        else
        {
            PlayerScore.timeText = string.Empty;
        }

        

        TimeScore.GetComponent<Text>().text = string.Empty + PlayerScore.timeText;

        int lvlnr = Instance.LevelID;
        // Spots 1 to 5 are checked from the top, and the first spot whose stored score is lower
        // takes the new entry. On a tie the run wins the spot if the stored entry has no time or
        // the run's time is shorter. Otherwise it moves on to the next spot. For example, stored
        // scores 500, 300 and 200 against a run of 300 with a faster time: spot 2 ties and is
        // taken by time.
        for (int i = 1; i < 6; i++){
            string key = "highscore_lvl"+lvlnr+"_spot_"+i;
            int leaderboardValue = PlayerPrefs.GetInt(key, 0);
            if (leaderboardValue < PlayerPrefs.GetInt("currentscore", 0))
            {
                AddToLeaderboardAndSort(lvlnr, i, PlayerPrefs.GetInt("currentscore", 0), PlayerScore.timeText);
                break;
            }
            else if (leaderboardValue == PlayerPrefs.GetInt("currentscore", 0))
            {
                if (PlayerScore.timeText.Equals(string.Empty))
                    continue;
                string leaderboardKey = key + "_time";
                string leaderboardTime  = PlayerPrefs.GetString(leaderboardKey, string.Empty);
                if (leaderboardTime.Equals(string.Empty))
                {
                        AddToLeaderboardAndSort(lvlnr, i, PlayerPrefs.GetInt("currentscore", 0), PlayerScore.timeText);
                        break;
                }
                string leaderboardTimeWithHours = "00:" + leaderboardTime;
                TimeSpan leaderboardTimeEntry = TimeSpan.Parse(leaderboardTimeWithHours);
                // Compare gives -1 only for a strictly shorter time, so an equal time leaves the
                // stored entry ahead.
                int comparison = TimeSpan.Compare(compareableTime, leaderboardTimeEntry);
                if (comparison == -1)
                {
                    AddToLeaderboardAndSort(lvlnr, i, PlayerPrefs.GetInt("currentscore", 0), PlayerScore.timeText);
                    break;
                }
            }
        }

        
        // currentscore is read before it is reset below, so the win screen shows this run's score.
        int finalScore = PlayerPrefs.GetInt("currentscore", 0);
        Score.GetComponent<Text>().text = string.Empty + finalScore;
        foreach(UIInGameScoreElement e in WinScreenScore)
        {
            e.SetUp(LevelData.LevelID, finalScore, PlayerScore.timeText);
        }


        PlayerPrefs.SetInt("currentscore", 0); //reseting currentscore to prevent overflow

        // The checkpoint counter is cleared so the next run starts from none.
        Player.HowManyCheckpointsReached = 0;

        FirebaseAnalytics.LogEvent("Level_Completed", "LevelID", LevelID);

        // The black overlay is cleared once the win screen and blur take over.
        BlackFade.color = alpha;

        Blur.enabled = true;

        AchievementManager.INSTANCE.SaveData();
	}

    public void ShowNewRecord(){
            NewRecordBadge.SetActive(true);
    }

    public bool GetLevelComplete()
    {
        return levelComplete;
    }

    /// <summary>
    /// The level is marked under its LevelName key. In the full version the next entry in
    /// LevelSelectUI.LevelList becomes LevelData and scene 2 reloads with it, or scene 1 opens
    /// after the last level: with CurrentLevelId 4 and 5 levels, 5 &gt;= 5 goes to the menu.
    /// Without the full version it always goes to scene 1.
    /// </summary>
    public void ExitToMenu()
    {
        Debug.Log("exit to menu");
        AchievementManager.INSTANCE.ResetTempCounters();
        Player.HasDiedOnce = false;
        Player.HowManyCheckpointsReached = 0;
        
        PlayerScore.TimerPaused = true;
        Time.timeScale = 1;
        PlayerPrefs.SetInt(LevelData.LevelName, 1);
        AchievementManager.INSTANCE.RemoveCompletedAchievements();
        if(GameConfig.IsFullVersion)
        {
            if(LevelSelectUI.CurrentLevelId + 1 >= LevelSelectUI.LevelList.Count)
            {
                SceneManager.LoadScene(1);
                AudioController.PlayMenuMusic();
            }
            else
            {
                AudioController.Instance.Source.Stop();
                LevelSelectUI.CurrentLevelId++;
                LevelData = LevelSelectUI.LevelList[LevelSelectUI.CurrentLevelId];
                SceneManager.LoadScene(2);
            }
        }
        else
        {
            SceneManager.LoadScene(1);
            AudioController.PlayMenuMusic();
        }
	}

	public void LoadLevel (Level level)
	{
        // Parallax objects are parented without keeping world position. Backgrounds are spawned
        // under the camera after the map loads, so they follow it.
        LevelData = level;
        foreach (GameObject prefab in level.ParallaxPrefabs)
		{
			GameObject go = Instantiate(prefab);
			go.transform.SetParent(ParallaxParent, false);
		}

		PrepareLevel();
		foreach (GameObject prefab in level.Backgrounds)
		{
			Instantiate(prefab, CameraFollow.transform, false);
		}

        Title.text = LevelData.LevelName;
        SubTitle.text = LevelData.LevelSubName;
        LevelNr = LevelData.LevelNr;
        LevelID = LevelData.LevelID;

        // Read after PrepareLevel has loaded the map, so the camera range matches this level.
        MapSize = Tile.GetMapSize();
        CameraFollow.UpdateRange(MapSize.x);

        // Levels 7 to 9 show snow; level 8 gets camera strength 6, all others 9.
        if (LevelID == 7 || LevelID == 8 || LevelID == 9)
		{
            Snow.SetActive(true);
        }
        if (LevelID == 8)
        {
            FindObjectOfType<CameraFollow>().setCameraStrength(6.0f);
        }
        else
        {
            FindObjectOfType<CameraFollow>().setCameraStrength(9.0f);
        }
    }

	public void PrepareLevel ()
	{
		if (this.RuntimeObjects != null)
		{
			foreach (GameObject gameObject in this.RuntimeObjects)
			{
				Destroy(gameObject);
			}
		}

		this.RuntimeObjects = new List<GameObject>();

		SpriteTile.Tile.SetCamera();
		SpriteTile.Tile.LoadLevel(LevelData.LevelData);

		{
			// Each collider on the platform layer gets a PlatformEffector2D with the configured
			// surface arc and a Platform component.
			List<Transform> tileColliders = SpriteTile.Tile.Colliders[this.PlatformLayer];
			foreach (Transform colliderPart in tileColliders)
			{
				PlatformEffector2D splat = colliderPart.gameObject.AddComponent<PlatformEffector2D>();
				colliderPart.gameObject.AddComponent<Platform>();
				splat.surfaceArc = this.EffectorSurfaceArc;
			}
		}

		{
			List<Int2> blockPosition = new List<Int2>();
			// Every cell holding the blocking tile is replaced by a prefab instance at the same
			// coordinates, with tile coordinates used directly as world positions. The layer is
			// then hidden so only the spawned objects remain.
			SpriteTile.Tile.GetTilePositions(this.BlockingTile, this.BlockingLayer, ref blockPosition);

			GameObject runtimeParent = new GameObject("BlockingBlockParent");
			this.RuntimeObjects.Add(runtimeParent);

			foreach (Int2 blockingBlock in blockPosition)
			{
				GameObject spawned = Instantiate(BlockingPrefab);
				spawned.transform.position = new Vector3(blockingBlock.x, blockingBlock.y);

				// True keeps the world position set just above.
				spawned.transform.SetParent(runtimeParent.transform, true);
				this.RuntimeObjects.Add(spawned);
			}

			Tile.SetLayerActive(this.BlockingLayer, false);
		}

		this.SetupSpikes();
		this.SetupAnimateTiles();

        PlayMusic();
	}

    public void PlayMusic()
    {
        // Starts the chapter song for this level only if nothing is playing; LevelNr "1" picks
        // Songs[0], so LevelNr must parse as a whole number from 1 up. The method then schedules
        // itself again after the current clip's length plus 2 seconds.
        if(!AudioController.Instance.Source.isPlaying)
        {
            AudioController.PlaySong(AudioController.GetSongName(MenuController.LastChapter.Songs[int.Parse(LevelData.LevelNr)-1]));
        }
        Invoke("PlayMusic", AudioController.Instance.Source.clip.length+2.0f);
    }

    
	void SetupSpikes ()
	{
		// Spike colliders become triggers with an exploding DamageSource on the spikes layer.
		// Damage and CausesExplosion are set after AddComponent, whose Awake has already run, so
		// these values stay.
		List<Transform> tileColliders = Tile.Colliders[this.SpikesTileLayer];
		foreach (Transform colliderPart in tileColliders)
		{
			Collider2D col = colliderPart.GetComponent<Collider2D>();
			col.isTrigger = true;

			DamageSource spikeSource = colliderPart.gameObject.AddComponent<DamageSource>();
			spikeSource.Damage = SpikesDamage;
			spikeSource.CausesExplosion = true;
			colliderPart.gameObject.layer = LayerMask.NameToLayer(SpikesLayerName);
		}

	}

	void SetupAnimateTiles ()
	{
		foreach (AnimatedTileRange range in this.Animated)
		{
			// Each range in Animated starts one SpriteTile tile animation with its set, tile,
			// range, speed and type.
			Tile.AnimateTile(new TileInfo(range.Set, range.Tile), range.Range, range.Speed, range.Type);
		}
	}

    private void AddToLeaderboardAndSort(int lvlNr, int playerSpot, int playerScore, string playerTime){
        
        // The loop shifts spots playerSpot to 4 down by one, running from 5 upward so each entry
        // is copied before it is overwritten; the old spot 5 is dropped. For example, with
        // playerSpot 2: 5 takes 4, 4 takes 3, 3 takes 2, then spot 2 gets the new score, name and
        // time.
        for(int i = 5; i > playerSpot; i--){
            string key = "highscore_lvl"+lvlNr+"_spot_"+i;
            string secondkey = "highscore_lvl"+lvlNr+"_spot_"+(i-1);
            //change score
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(secondkey, 0));
            //change name
            PlayerPrefs.SetString(key+"_name", PlayerPrefs.GetString(secondkey+"_name", "none"));
            //change time
            PlayerPrefs.SetString(key+"_time", PlayerPrefs.GetString(secondkey+"_time", string.Empty));
        }
        //new entry
        string achKey = "highscore_lvl"+lvlNr+"_spot_"+playerSpot;
        //change score
        PlayerPrefs.SetInt(achKey, playerScore);
        //change name
        PlayerPrefs.SetString(achKey+"_name", "You");
        //change time
        PlayerPrefs.SetString(achKey+"_time", playerTime);

    }
}

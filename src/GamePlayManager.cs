/*
 * Tracks the score, elapsed time and scroll speed of a run while the state is InGame, and switches
 * between in-game and end-game audio. The public static speed, counters and timer are shared with
 * other scripts. SetGameStart must run before any audio method, because it caches the three
 * AudioSources; it also resets counters, speed and timer for a new run.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour {

    public static float speed = 0.1f;
    public static float farLeft = -30;
    public static float farRight =  30;

    public static int platformHitCounter = 0;
    public static int pickupHitCounter = 0;
    float       maxSpeed = 5.0f;
    int         scrollSpeed = 0;

    public  Text scoreText;
    public static float timer = 0f;

    AudioSource audioMusicInGame;
    AudioSource audioMusicEndGame;
    AudioSource audioPickupCollected;

    void Start()
    {
        scoreText.text = "";
    }

    void Update()
    {
        if (GameState.Is(GameState.State.InGame))
        {
            timer += Time.deltaTime;
            UpdateScore();
        }
    }

    /// <summary>
    /// Speed grows linearly with platform hits and is capped: 10 hits give 0.1 + 10 × 0.004 = 0.14,
    /// and the 5.0 cap is reached at 1225 hits.
    /// </summary>
    void ScrollSpeed()
    {
        speed = 0.1f + scrollSpeed * 0.004f;
        if (speed > maxSpeed)
          speed = maxSpeed; 
    }

    public void StopSpeed()
    {
        scrollSpeed = 0;
        speed = 0;
    }

    void UpdateScore()
    {
        // Wraps the pickup count in a rich-text colour tag, using the current cycle colour as
        // eight RGBA hex digits.
        scoreText.text = "<color=#" + ColorUtility.ToHtmlStringRGBA (ColourManager.CurrentColour()) + ">" +  pickupHitCounter.ToString() + "</color>";
    }

    /// <summary>
    /// Formats timer as m:ss; 125.5 seconds gives minutes 2 and seconds 5, shown as 2:05.
    /// </summary>
    string TimerToTime()
    {
        int minutes = Mathf.FloorToInt(timer/60F);
        int seconds = Mathf.FloorToInt(timer - minutes * 60);
        return string.Format("{0:0}:{1:00}", minutes, seconds); 
    }

    public void AddScorePlatformHit()
    {		
        scrollSpeed++;
        ScrollSpeed();
        platformHitCounter++;
    }

    public void AddScorePickupHit()
    {
        pickupHitCounter++;
        audioPickupCollected.Play();
    }

    public void InGameMusic(bool doPlay)
    {
        if (doPlay)
        {
            audioMusicInGame.Play();
        }
        else
        {
            audioMusicInGame.Stop();
            audioMusicEndGame.Play();
        }
    }

    public void SetGameStart()
    {
        // Sources are taken in component order: in-game music, then end-game music, then the
        // pickup sound, so the object needs at least three.
        AudioSource[] sources = GetComponents<AudioSource>();
        audioMusicInGame = sources[0];
        audioMusicEndGame = sources[1];
        audioPickupCollected = sources[2];
        audioMusicInGame.loop = true;

        scrollSpeed = 0;
        ScrollSpeed();
        scoreText.text = "";
        platformHitCounter = 0;
        pickupHitCounter = 0;
        timer = 0.0f;
        InGameMusic(true);
    }

    public void SetGameOver()
    {
        scrollSpeed = 0;
        ScrollSpeed();
        scoreText.text = "";
        InGameMusic(false);
    }

}

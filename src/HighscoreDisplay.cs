/*
 * Shows the high score table in a scroll view that scrolls on its own, reversing at each end, and
 * is refreshed from HighscoreManager every 30 seconds. Start adds a placeholder row, finds the
 * HighscoreManager on the same object and starts the refresh coroutine. Each finished download
 * calls OnHighScoresDownloaded, which rebuilds the rows from the prefab. The field normal holds
 * the scroll position, with 1 at the top and 0 at the bottom, and Update writes it to the
 * ScrollRect while doScroll is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HighscoreDisplay : MonoBehaviour 
{
	private HighscoreManager highscoreManager;
	
	public GameObject hsContent; 
	public GameObject hsPanel; 
	public ScrollRect hsScrollRect;
	public Canvas canvas;

	/// <summary>
	/// Direction of auto scroll. It flips only when normal reaches an end.
	/// </summary>
	private bool moveDown = true;
	private float normal = 1f;
	private bool doScroll = true;
	private float scrollSpeed = 0.05f;
	private float scrollSpeedDefault = 0.05f;

    void Start()
	{
		AddBlank();
		highscoreManager = GetComponent<HighscoreManager>();
		StartCoroutine("refreshHighScores");
	}

	void AddBlank()
	{
		// Add our prefab to the parent object
		GameObject element = Instantiate(hsPanel);
		element.transform.SetParent(hsContent.transform);
		// Scales each row by the canvas scale factor so rows match the canvas size.
		element.transform.localScale = element.transform.localScale * canvas.scaleFactor;

		// The prefab must have at least three Text children, read in hierarchy order as rank, name
		// and score.
		Text[] rankings = element.GetComponentsInChildren<Text>();
		rankings[0].text = "";
		rankings[1].text = ". Fetching...";
		rankings[2].text = "";
	}

	void Update()
	{
		 AutoScroll();
	}

	void AutoScroll()  
	{
		if(doScroll)
		{
			if(moveDown)
				ScrollDown();
			else
				ScrollUp();
		
			hsScrollRect.verticalNormalizedPosition = normal;
		}
	}

	public void ManualScroll(float inScrollSpeed)
	{
		PauseScroll();

		// Doubles the speed for this one step only, then restores the default, so a manual step
		// moves 0.1 per second times deltaTime.
		scrollSpeed = scrollSpeed*2f;
	
		if(inScrollSpeed>0f)
			ScrollUp();
		if(inScrollSpeed<0f)
			ScrollDown();
		scrollSpeed = scrollSpeedDefault;

		hsScrollRect.verticalNormalizedPosition = normal;
	}

	public void ScrollDown()
	{	
		// At the default 0.05 per second, a full pass from top to bottom takes 20 seconds.
		normal -= scrollSpeed*Time.deltaTime;
		if(normal <= 0)
		{
			moveDown = false;
			normal = 0; 
		}
	} 

	public void ScrollUp()
	{	
		normal += scrollSpeed*Time.deltaTime;
		if(normal >= 1)
		{
			moveDown = true;
			normal = 1; 
		}
	} 

	public void PauseScroll()
	{
		doScroll = false;
	}

	public void ResumeScroll()
	{
		doScroll = true;
		// Continues from where the user left the view, not from the last auto scroll value.
		normal = hsScrollRect.normalizedPosition.y;
	}

	public void ResetScroll()
	{
		moveDown = true;
		doScroll = true;
		normal = 1;
	}

	void ClearList()
	{
		foreach (Transform child in hsContent.transform) {
			// Destroy is deferred to the end of the frame, so old rows are still children while
			// the new rows are added.
			Destroy(child.gameObject);
		}
	}

	public void OnHighScoresDownloaded(HighScoreEntry[] highScoreList)
	{
		ClearList();

		// Loop through each of our entries
		for (int i = 0; i < highScoreList.Length; i++)
		{
			// Add our prefab to the parent object
			GameObject element = Instantiate(hsPanel);
			element.transform.SetParent(hsContent.transform);
			element.transform.localScale = element.transform.localScale * canvas.scaleFactor;

			Text[] rankings = element.GetComponentsInChildren<Text>();
			rankings[0].text = (i + 1).ToString(); 
			rankings[1].text = highScoreList[i].userName;
			rankings[2].text = highScoreList[i].score.ToString();

			// Add color to last entered score
            if (i == HighscoreManager.lastHighScore)
            {
                // Picks a new random colour on each rebuild, so the newest score changes colour
                // every 30 second refresh.
                string s = ColourManager.GetColourHex(ColourManager.GetColourRandom());
                rankings[0].text = "<color=#" + s + ">" + rankings[0].text + "</color>";
                rankings[1].text = "<color=#" + s + ">" + rankings[1].text + "</color>";
                rankings[2].text = "<color=#" + s + ">" + rankings[2].text + "</color>";
            }
		}
	}

	IEnumerator refreshHighScores() 
	{
		// 30 second intervals
        while (true)
        {
        	highscoreManager.DownloadHighscores();
			// Waits 30 seconds after starting each download. It does not wait for the download to
			// finish.
			yield return new WaitForSeconds(30);
		}
    }
}

/*
 * Drives screen flow around the shared GameState: each frame it dispatches by state to keyboard,
 * gamepad and click-flag handlers that open the high-score table or instructions, toggle sound,
 * open links or start a run. UI callbacks only set click flags, and the Update handlers consume
 * them; InputCheck's gamepad navigation sets the same flags earlier in the same frame. Menu
 * screens record the previous state with SetLast so the Home methods can return to Title or
 * GameOver. Game over goes through GameOver, an optional one-second pause, then HighScoreCheck,
 * which opens either name entry or the game-over screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using DragonFireProductions.InputSystem;

public class GameStateManager : MonoBehaviour
{
    public GameObject      textGameStart;
    public GameObject      textGameOver;
    public GameObject      Instructions;
    public GameObject      highScore;
    public GameObject      highScoreAddGUI;
    public GameObject      highScoreDisplayGUI;
	
	public Button		   buttonHiscore;
	public Button		   buttonInstructions;
	public Button		   buttonPlay;
	public Button		   buttonSound;
	public Button		   buttonWordpress;
	public Button		   buttonFreeSFX;
		
	bool					clickPlay;
	bool					clickHighScore;
	bool					clickInstruction;
	bool					clickSound;
	bool					clickWordPress;
	bool 					clickFreeSFX;
	/// <summary>
	/// Static, so it survives the scene reload; when true, restarting from game over reloads scene
	/// 0 and Start begins the run there.
	/// </summary>
	public static bool		reloadLevel = true;
    /// <summary>
    /// Static, so the sound choice persists across reloads; only the Title branch of Start forces
    /// it back on.
    /// </summary>
    static bool             soundOn = false;
    public Sprite           soundOnImage;
    public Sprite           soundOffImage;

    HighscoreManager        highscoreManager;

	/// <summary>
	/// Navigation order: indexes 0 to 4 form one row and index 5 sits below it. ColourHighlight
	/// uses the same indexes.
	/// </summary>
	public Button[] buttons;
	/// <summary>
	/// -1 means gamepad navigation has not started; the first direction press only selects Play
	/// (index 2).
	/// </summary>
	int 			index = -1;
    int             lastIndex = 2;
    int             storedIndex = -1;
    /// <summary>
    /// Original colour of buttons[lastIndex], restored when the highlight moves away.
    /// </summary>
    Color           lastColor = Color.white;
    int columnLength = 6;
	Color[]	 ColourHighlight = {		ColourManager.GetColour(ColourManager.Colour.blue),ColourManager.GetColour(ColourManager.Colour.red),ColourManager.GetColour(ColourManager.Colour.green),
                                        ColourManager.GetColour(ColourManager.Colour.orange),ColourManager.GetColour(ColourManager.Colour.yellow),ColourManager.GetColour(ColourManager.Colour.orange)};
	
    void Start()
    {
		Screen.SetResolution(1280, 720, false);

        textGameOver.SetActive(false);
        highScoreDisplayGUI.SetActive(false);
		highScoreAddGUI.SetActive(false);
		Instructions.SetActive(false);

		buttons = new Button[6];
		buttons[0] = buttonHiscore;
		buttons[1] = buttonInstructions;
		buttons[2] = buttonPlay;
		buttons[3] = buttonWordpress;
		buttons[4] = buttonSound;
		buttons[5] = buttonFreeSFX;
		clickPlay = false;
			
        if (GameState.Is(GameState.State.Title))
        {
            textGameStart.SetActive(true);
            soundOn = true;
        }
        else if (GameState.Is(GameState.State.InGame) && reloadLevel ) 
        {
			// Reached after UpdatePlayGameOver reloads the scene: the static state still reads
			// InGame, so the new scene starts the run at once.
			ButtonActive(false);

            textGameStart.SetActive(false);
            GamePlayManager gm = this.gameObject.GetComponent<GamePlayManager>();
            gm.SetGameStart();
        }
        else
        {
            textGameStart.SetActive(false);
        }

        highscoreManager = highScore.GetComponent<HighscoreManager>();
        SetSound();
    }

    void Update()
    {
        if (GameState.Is(GameState.State.GameOver))
        {
     		InputCheck();
     		UpdatePlayGameOver();
			UpdateHighscore();
			UpdateInstructions();
			UpdateSound();
			UpdateFreeSFX();
			UpdateFreeWordpress();
			UpdateReloadGame();
        }

        else if (GameState.Is(GameState.State.Title))
        {
     		InputCheck();

			UpdatePlayTitle();

			UpdateHighscore();
			UpdateInstructions();
			UpdateSound();
			UpdateFreeSFX();
			UpdateFreeWordpress();
			UpdateReloadGame();
        }
        else if (GameState.Is(GameState.State.HighScoreShow))
        {
			// H or any pad button closes the table; vertical input scrolls it by hand, and
			// releasing the stick resumes automatic scrolling.
			if(Input.GetKeyDown(KeyCode.H) || InputManager.ButtonsDown())
				ClickHighScoreHome();

			float inVal = InputManager.Vertical();
            if (inVal < 0)
                highscoreManager.gameObject.GetComponent<HighscoreDisplay>().ManualScroll(-1f);
			else if (inVal > 0)
                highscoreManager.gameObject.GetComponent<HighscoreDisplay>().ManualScroll(1f);
			else if (InputManager.VerticalOff())
                highscoreManager.gameObject.GetComponent<HighscoreDisplay>().ResumeScroll();
        }
        else if (GameState.Is(GameState.State.Instructions))
        {
			if(Input.GetKeyDown(KeyCode.H) || InputManager.ButtonsDown())
				ClickInstructionsHome();
        }
    }
	void UpdatePlayTitle(){
		// Space and the A or B buttons start the run directly only before navigation begins; after
		// that, pad presses go through InputCheck, which sets clickPlay in the same Update.
		if((!hasMoved() && (Input.GetKeyDown(KeyCode.Space) || InputManager.ButtonADown() || InputManager.ButtonBDown() )) || clickPlay){
			textGameStart.SetActive(false);
			ButtonActive(false);
			
            clickPlay = false;
            GamePlayManager gm = this.gameObject.GetComponent<GamePlayManager>();
            gm.SetGameStart();

			GameState.Set(GameState.State.InGame);
		}
	}
	void UpdatePlayGameOver(){
		if((!hasMoved() && (Input.GetKeyDown(KeyCode.Space) || InputManager.ButtonADown() || InputManager.ButtonBDown() ))  || clickPlay){
			// SceneManager.LoadScene completes on the next frame, so the rest of this block still
			// runs and sets InGame, which the reloaded scene's Start then picks up.
			if(reloadLevel)SceneManager.LoadScene(0);
			textGameOver.SetActive(false);

			ButtonActive(false);
			
            clickPlay = false;
            GamePlayManager gm = this.gameObject.GetComponent<GamePlayManager>();
            gm.SetGameStart();

			GameState.Set(GameState.State.InGame);
		}
	}	
	void UpdateHighscore(){
		if(Input.GetKeyDown(KeyCode.H) || ((!hasMoved() && InputManager.ButtonXDown()) || clickHighScore)){
			// Records Title, GameOver or HighScoreAdd as the state that ClickHighScoreHome returns
			// to.
			GameState.SetLast();

			textGameStart.SetActive(false);
			textGameOver.SetActive(false);
			
			ButtonActive(false);
			
			clickHighScore = false;
			highscoreManager.DownloadHighscoresManual();
            HighscoreDisplay hd = highScore.GetComponent<HighscoreDisplay>();
            hd.ResetScroll();
			Button b = highScoreDisplayGUI.GetComponentInChildren<Button>();
			b.transform.localScale = new Vector3(0.16f,0.16f,1);
			highScoreDisplayGUI.SetActive(true);

			GameState.Set(GameState.State.HighScoreShow);
		}
	}
	void UpdateInstructions(){
		if(Input.GetKeyDown(KeyCode.I) || clickInstruction ){
			GameState.SetLast();

			textGameStart.SetActive(false);
			textGameOver.SetActive(false);
			
			ButtonActive(false);
						
			clickInstruction = false;
			Button b = Instructions.GetComponentInChildren<Button>();
			b.transform.localScale = new Vector3(0.16f,0.16f,1);
			Instructions.SetActive(true);
			
			GameState.Set(GameState.State.Instructions);
		}
	}
	void UpdateSound(){
		if(Input.GetKeyDown(KeyCode.S) || ((!hasMoved() && InputManager.ButtonYDown()) || clickSound ) ){
			clickSound = false;
			soundOn = !soundOn;
			SetSound();
		}
	}
	void UpdateFreeSFX(){
		if(Input.GetKeyDown(KeyCode.F) || clickFreeSFX){
			clickFreeSFX = false;
			Application.OpenURL("http://www.freesfx.co.uk/");
		}
	}
	void UpdateFreeWordpress(){
		if(Input.GetKeyDown(KeyCode.W) || clickWordPress){
			clickWordPress = false;
			Application.OpenURL("https://blog.example/");
		}
	}
	void UpdateReloadGame(){
		if(Input.GetKeyDown(KeyCode.R) ){
			reloadLevel = !reloadLevel;
		}
	}	

	public void InputCheck(){
		InputManager.Vertical();
		InputManager.Horizontal();
		
		// Left stops at index 0, since within 0 to 5 only 0 gives index % 6 == 0.
		if(InputManager.Left()){
			if(!FirstMove()){
				if(index>=0 && index % columnLength > 0){
					index--;
					UpdateButtonIndex();
				}
			}
		}
		else if(InputManager.Right()){
			if(!FirstMove()){
				// Indexes 0 to 3 may step right; at 4, (4+1) % 5 is 0, so it stops; at 5, the step
				// gives 6, which UpdateButtonIndex clamps back to 5.
				if((index+1) % (columnLength-1) > 0){
					index++;
					UpdateButtonIndex();
				}
			}
		}
		else if(InputManager.Up()){
			if(!FirstMove()){
				// Up acts only from the lower slot 5 and returns to the row slot that Down
				// remembered.
				if(index == columnLength-1){
					index = storedIndex;
					UpdateButtonIndex();
				}
			}	
		}
		else if(InputManager.Down()){
			if(!FirstMove()){
				// Pressing Down while already at slot 5 keeps the stored slot, so a later Up leaves it.
				if(index != columnLength-1)
					storedIndex = index;
				index = columnLength-1;
					UpdateButtonIndex();
			}
		}	
			
		else if(InputManager.ButtonsDown() && hasMoved() ){
			// A pad press after navigation submits the highlighted button through the event
			// system, plays its click sound and sets the matching click flag, which the Update
			// handlers consume later in this frame.
			FirstMove();
			if(index >= buttons.Length)
				index = buttons.Length-1;
			
			lastIndex = index;

			PointerEventData pointer = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(buttons[index].gameObject, pointer, ExecuteEvents.submitHandler);
		    buttons[index].GetComponentInChildren<AudioSource>().Play();


			switch(index){
					case 0:
						ClickHighScore();
						break;
					case 1:
						ClickInstructions();
						break;
					case 2:
						ClickPlay();
						break;
					case 3:
						ClickWordPress();
						break;
					case 4:
						ClickSound();
						break;
					case 5:
						ClickFreeSFX();
						break;
			}				
		}
	}
	
	/// <summary>
	/// Returns true and selects Play when navigation has not started, so callers skip the move on
	/// that press.
	/// </summary>
	bool FirstMove(){
		if(index<0){
			index = 2;
			UpdateButtonIndex();
			return true;
		}else
			return false;
	}
	bool hasMoved(){
		if(index<0)return false;
		else return true;
	}
	
	/// <summary>
	/// Restores the old button's saved colour, then saves the new button's colour before painting
	/// the highlight; painting first would lose its original colour.
	/// </summary>
	void UpdateButtonIndex(){
		if(index<0)
			index = 2;
			
		if(index >= buttons.Length)
			index = buttons.Length-1;
        
        buttons[lastIndex].image.color = lastColor;
        lastColor = buttons[index].image.color;
		buttons[index].image.color = ColourHighlight[index];
		lastIndex = index;
	}
	
	/// <summary>
	/// When showing the buttons, their scales are reset first: Play to 0.3, the last link button to
	/// 0.1 and the rest to 0.16.
	/// </summary>
	void ButtonActive(bool setActive){
		Debug.Log("ButtonActive: " + setActive);
		if(setActive)ButtonReset();
		buttonHiscore.gameObject.SetActive(setActive);
		buttonInstructions.gameObject.SetActive(setActive);
		buttonPlay.gameObject.SetActive(setActive);
		buttonSound.gameObject.SetActive(setActive);
		buttonWordpress.gameObject.SetActive(setActive);
		buttonFreeSFX.gameObject.SetActive(setActive);
	}
	void ButtonReset(){
		buttonHiscore.transform.localScale = new Vector3(0.16f,0.16f,1);
		buttonInstructions.transform.localScale = new Vector3(0.16f,0.16f,1);
		buttonPlay.transform.localScale = new Vector3(0.3f,0.3f,1);
		buttonSound.transform.localScale = new Vector3(0.16f,0.16f,1);
		buttonWordpress.transform.localScale = new Vector3(0.16f,0.16f,1);
		buttonFreeSFX.transform.localScale = new Vector3(0.1f,0.1f,1);
	}
	
	public void ClickPlay(){
			clickPlay = true;
	}
	public void ClickSound(){
			clickSound = true;
	}
	/// <summary>
	/// AudioListener.volume is global, so this mutes or restores all audio and swaps the sound
	/// button's sprite to match.
	/// </summary>
	public void SetSound(){
		if (soundOn)
        {
            buttonSound.image.sprite = soundOnImage;
            AudioListener.volume = 1;
        }
        else
        {
            buttonSound.image.sprite = soundOffImage;
            AudioListener.volume = 0;
        }
	}
    public void ClickHighScore()
    {
       clickHighScore = true;
    }
    public void ClickInstructions()
    {
        clickInstruction = true;
    }
    /// <summary>
    /// Returns to the state that UpdateInstructions recorded; any other recorded state hides the
    /// panel and leaves GameState unchanged.
    /// </summary>
    public void ClickInstructionsHome()
    {
        Instructions.SetActive(false);
        if (GameState.IsLast(GameState.State.GameOver))
        {
            GameState.Set(GameState.State.GameOver);
            textGameOver.SetActive(true);
			
			ButtonActive(true);
		}
        else if (GameState.IsLast(GameState.State.Title))
        {
            GameState.Set(GameState.State.Title);
            textGameStart.SetActive(true);

			ButtonActive(true);
        }
    }
	public void ClickFreeSFX(){
			clickFreeSFX = true;
	}
	public void ClickWordPress(){
		clickWordPress = true;
	}
    public void ClickHighScoreHome()
    {
        highScoreDisplayGUI.SetActive(false);

        HighscoreManager.lastHighScore = -1;
        // HighScoreAdd counts as game over, because the table opens straight after a name is
        // entered.
        if (GameState.IsLast(GameState.State.GameOver) || GameState.IsLast(GameState.State.HighScoreAdd))
        {
            GameState.Set(GameState.State.GameOver);
            textGameOver.SetActive(true);
			ButtonActive(true);
        }
        else if (GameState.IsLast(GameState.State.Title))
        {
            GameState.Set(GameState.State.Title);
            textGameStart.SetActive(true);
			ButtonActive(true);
        }
    }
    
	/// <summary>
	/// A qualifying pickup score stops the run, writes the score into the second Text under the
	/// game-over panel and opens name entry; otherwise the normal game-over screen appears.
	/// </summary>
	public void HighScoreCheck()
    {
        if (highscoreManager.NewHighscoreCheck(GamePlayManager.pickupHitCounter) )
        {
            GamePlayManager gm = this.gameObject.GetComponent<GamePlayManager>();
            gm.SetGameOver();
            Text[] texts = textGameOver.GetComponentsInChildren<Text>();
            texts[1].text = GamePlayManager.pickupHitCounter.ToString();
            GameState.Set(GameState.State.HighScoreAdd);
            highScoreAddGUI.SetActive(true);

        }
        else
            SetGameOver();
    }

    /// <summary>
    /// Calls UpdateHighscore directly with the flag set, because Update does not poll it in the
    /// HighScoreAdd state; its SetLast then records HighScoreAdd.
    /// </summary>
    public void NewHighScore(string playerName)
    {
        highScoreAddGUI.SetActive(false);

        highscoreManager.NewHighScore(playerName, GamePlayManager.pickupHitCounter);
        clickHighScore = true;
        UpdateHighscore();
    }

    /// <summary>
    /// With a pause, scrolling stops, the state becomes GameOverPause and HighScoreCheck runs one
    /// second later through the coroutine; without one, the check runs now.
    /// </summary>
    public void GameOver(bool inDoPause)
    {
        if (inDoPause)
            SetGameOverPause();
        else
            HighScoreCheck();
    }

    void SetGameOverPause()
    {
        GamePlayManager gm = this.gameObject.GetComponent<GamePlayManager>();
        gm.StopSpeed();
        GameState.Set(GameState.State.GameOverPause);
        StartCoroutine("GameOverPauseTimer");
    }

    /// <summary>
    /// texts[1] needs at least two Text children under the game-over panel; the second shows the
    /// pickup score.
    /// </summary>
    void SetGameOver()
    {
        GamePlayManager gm = this.gameObject.GetComponent<GamePlayManager>();
        gm.SetGameOver();
        textGameOver.SetActive(true);
        Text[] texts = textGameOver.GetComponentsInChildren<Text>();
        texts[1].text = GamePlayManager.pickupHitCounter.ToString();
		ButtonActive(true);
		GameState.Set(GameState.State.GameOver);
    }

    IEnumerator GameOverPauseTimer()
    {
        yield return new WaitForSeconds(1);
        HighScoreCheck();
    }

}

using UnityEngine;
using System.Collections;

public struct HighScoreEntry
{
	public string userName;
	public int score;
	
	public HighScoreEntry(string inUserName, int inScore)
	{
	    userName = inUserName;
	    score = inScore;
	}
}

public class HighscoreManager : MonoBehaviour 
{
	/// <summary>
	/// The last manager to run Awake wins; coroutines started through it run on that object.
	/// </summary>
	private static HighscoreManager instance;
	private HighscoreDisplay highScoreDisplay;
	public static HighScoreEntry[] highScoresList;
	private string secretKey = "secretKey"; // Change for spoofing protection.
	private string addScoreURL = "addscore.php?"; //be sure to add a ? to your url
	private string highscoreURL = "display.php";

	public static int lastHighScore = -1;

	void Awake()
    {
    	instance = this;
    	highScoreDisplay = GetComponent<HighscoreDisplay>();
    }

   	public void NewHighScore(string userName, int score)
    {
       // The upload runs in the background while the local insert shows the new row at once; a
       // successful upload then downloads the list again, replacing the local row.
       AddNewHighScore(userName, score);
	   InsertNewHighScore(userName, score);
    }

    public void AddNewHighScore(string userName, int score)
	{
	    instance.StartCoroutine(instance.UploadNewHighscore(userName, score));
	}

	IEnumerator UploadNewHighscore(string name, int score)
	{
		// Name, score and key are joined with no separator; name "ab" with score 12 hashes "ab12"
		// followed by the key.
		string hash = Md5Sum(name + score + secretKey);

		// This connects to a server side script that will add the name and score.
		// Supply it with a string representing the players name and the players score.
		string highscore_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post; // Wait until the download is done
		
		if (hs_post.error != null) 
			print("There was an error posting the high score: " + hs_post.error);
		else	
		{
			DownloadHighscores();
		}
	}

	public void InsertNewHighScore(string userName, int score)
	{
		// This inserts the high score in the new rank it deserves.
		if(lastHighScore>=0)
		{
			// lastHighScore equals Length when appending to a list shorter than 50, so the array
			// grows by one.
			if(lastHighScore>=highScoresList.Length)
				System.Array.Resize(ref highScoresList, lastHighScore+1);

			// Shifts rows down from the insert point. Without a resize the last row drops off:
			// [a,b,c] with an insert at 1 gives [a,new,b].
			for (int i=highScoresList.Length-1; i>lastHighScore; --i)
		    {
		        highScoresList[i] = highScoresList[i-1];
		    }

			// Array elements of a struct are assigned in place, so this changes the stored entry.
			highScoresList[lastHighScore].userName = userName;
			highScoresList[lastHighScore].score = score;

			highScoreDisplay.OnHighScoresDownloaded(highScoresList);
		}
	}

	public void DownloadHighscoresManual()
	{
		instance.StartCoroutine("DownloadHighscoresFromDatabase");
	}

	public void DownloadHighscores()
	{
		StartCoroutine("DownloadHighscoresFromDatabase");
	}

	IEnumerator DownloadHighscoresFromDatabase()
	{
		WWW hs_get = new WWW(highscoreURL);
		yield return hs_get;

		// The score list ends at the first '#' in the response.
		var i = 0;
		while (i<hs_get.text.Length) {
			if(hs_get.text[i]=='#')
				break;
			i++;
		}
		string updatedHighScore = (hs_get.text).Substring(0, i);

		if (hs_get.error != null)
			print("There was an error getting the high score: " + hs_get.error);
		else
		{
			Debug.Log("GETS HERE!!! " + updatedHighScore);
			highScoresList = FormatHighScores(updatedHighScore);	
			highScoreDisplay.OnHighScoresDownloaded(highScoresList);
		}
	}

	HighScoreEntry[] FormatHighScores(string TextStream)
	{	
		// RemoveEmptyEntries drops blank lines, including the one after a trailing newline.
		var entries = TextStream.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		// This also replaces the static list directly, not only through the return value.
		highScoresList = new HighScoreEntry[entries.Length];

		//Parse Score Entires
	    for (int i = 0; i < entries.Length; i++)
	    {
	        string[] entryInfo = entries[i].Split(new char[] {'|'});
	        
	        // A line without exactly two '|' fields leaves a default entry (null name, score 0). A
	        // non-numeric score makes int.Parse throw.
	        if (entryInfo.Length == 2)
	        {
	            string userName = entryInfo[0];
	            int score = int.Parse(entryInfo[1]);
	            highScoresList[i] = new HighScoreEntry(userName, score);
	        }
	    }

	    return highScoresList;
	}

	public string Md5Sum(string strToEncrypt )
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.
		    Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash( bytes );

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for ( int i = 0; i < hashBytes.Length; i++ )
		{
		    // Each byte becomes two hex digits, so 16 MD5 bytes give 32 characters.
		    hashString += System.Convert.ToString( hashBytes[ i ], 16 ).PadLeft( 2, '0' );
		}

		return hashString.PadLeft( 32, '0' );
	}

	/// <summary>
	/// Must run before NewHighScore, since the insert index comes from here. A tie ranks below the
	/// existing score. This returns false only when 50 or more scores are listed and none is
	/// beaten.
	/// </summary>
	public bool NewHighscoreCheck(int newScore)
	{
		bool newHighScore = false;
		lastHighScore = -1;
		if (highScoresList == null) // no download has come in: no scores are known yet
			highScoresList = new HighScoreEntry[0];
		for (int i = 0; i < highScoresList.Length; i++) 
		{
			if(newScore > highScoresList[i].score)
			{
				newHighScore = true;
				lastHighScore = i;
				break;
			}
		} 
		// Limit Display
		if ((!newHighScore)&&(highScoresList.Length<50)) 
		{
			newHighScore = true;
			lastHighScore = highScoresList.Length;
		}

		return newHighScore; 
	}
}

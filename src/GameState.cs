/*
 * Holds the current state and one remembered earlier state as statics, so both survive scene
 * reloads. Callers run SetLast before Set so that a menu screen knows where to return.
 */
using UnityEngine;

public class GameState {

    public enum State {Title, InGame, HighScoreShow, HighScoreAdd, Instructions, GameOverPause, GameOver};

    public static State current = State.Title;
	public static State last = State.Title;

	public static State Get(){
		return current;
	}
	public static State GetLast(){
		return last;
	}
    public static void Set(State inGameState)
    {
        current = inGameState;
    }
	public static void SetLast(){
		last = current;
	}

    public static bool Is(State checkState)
    {
        if (current == checkState)
            return true;
        return false;
    }
	public static bool IsLast(State checkState){
		if (last == checkState)
			return true;
						
		return false;
	}
}

/*
 * Keeps a scrolling row of box platforms across the play area. While the game is in play or no
 * level reload is pending, each frame moves every platform left, destroys those past farLeft, and
 * appends new ones until the row reaches farRight. New platforms get random widths, heights that
 * step away from the previous height, and a one-unit gap. Each new platform is handed to the
 * obstacle manager. A fixed wide starting platform is created whenever the list is empty, so later
 * code can always read the last entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformManager : MonoBehaviour {

    public GameObject platform;
    public ObstacleManager obstacleManager;
    
    private List <GameObject> platforms = new List <GameObject> ();

    private float widthMin   = 2.0f;
    private float widthMax   = 10.0f;

    private float heightMin  = 3.0f;
    private float heightMax  = 5.0f;

    private float lastHeight = 0.0f;
    
    /// <summary>
    /// Each new height must differ from the last by more than this and by at most heightRangeMax
    /// before clamping to the height limits.
    /// </summary>
    private float heightRangeMin = 0.25f; // ensures the platform is not the same as previous height
    private float heightRangeMax = 1.75f;

    /// <summary>
    /// Y of every platform's bottom edge; the centre sits at basePosition plus half the height, so
    /// a height of 4 gives a centre y of -1.
    /// </summary>
    private float basePosition   = -3.0f;

    void Start () {

        PopulatePlatforms ();
    }
    
    void Update () {

        if (GameState.Is(GameState.State.InGame) || !GameStateManager.reloadLevel) {
            UpdatePositions ();
            PopulatePlatforms ();
        }
    }

    // updates platform positions to 'move' and removes out of bounds platforms
    void UpdatePositions () {

        for (int i = 0; i < platforms.Count; i ++) {

            // The shift is a fixed amount per frame, not scaled by frame time.
            platforms [i].transform.position = new Vector3 (platforms [i].transform.position.x - GamePlayManager.speed, platforms [i].transform.position.y, platforms [i].transform.position.z);

            if (platforms [i].transform.position.x <= GamePlayManager.farLeft) {

                Destroy (platforms [i]);
                platforms.RemoveAt (i);

                // Stepping back keeps the element that shifted into slot i from being skipped.
                i --;
            }
        }
    }

    void PopulatePlatforms () {

        float position = GamePlayManager.farLeft;

        // This guarantees the list has an entry, so the last-element lookup below is valid.
        if (platforms.Count <= 0) {
            initialPlatform();
        }

        // Start from the last platform's right edge plus a one-unit gap; for the starting platform
        // that is 1 + 15 + 1 = 17.
        position = platforms [platforms.Count - 1].transform.position.x + platforms [platforms.Count - 1].transform.localScale.x / 2.0f + 1.0f;

        while (position < GamePlayManager.farRight) {

            float width = Random.Range (widthMin, widthMax);
            float height = NextHeight ();

            // Advance to the new platform's centre, because Unity positions a scaled box by its
            // middle.
            position += width / 2.0f;

            Vector3 pos = new Vector3 (position, basePosition + height / 2.0f, 0.0f);
            Vector3 sca = new Vector3 (width, height, 10.0f);

            platforms.Add (GameObject.Instantiate (platform, pos, Quaternion.identity));
            platforms [platforms.Count - 1].transform.position = pos;
            platforms [platforms.Count - 1].transform.localScale = sca;

            // Move past this platform's right edge and add the same one-unit gap before the next
            // platform.
            position += width / 2.0f + 1.0f;
            obstacleManager.GenerateObstacleCheck(pos, width, height);
        }
    }

    void initialPlatform() {
        float width = 30.0f;
        // Left edge at -14; adding half the width puts the centre at 1, spanning -14 to 16.
        float position = -14.0f;
        float height = heightMin;
        position += width /2.0f;

        Vector3 pos = new Vector3 (position, basePosition + height / 2.0f, 0.0f);
        Vector3 sca = new Vector3 (width, height, 10.0f);

        platforms.Add (GameObject.Instantiate (platform, pos, Quaternion.identity));
        platforms [platforms.Count - 1].transform.position = pos;
        platforms [platforms.Count - 1].transform.localScale = sca;

        // The starting platform carries no pickups.
        platforms [platforms.Count - 1].GetComponent<PickupManager> ().pickupActive = false;
        lastHeight = height;
    }

    // generates the height based on previous height and within height ranges.
    float NextHeight () {
        
        float result = 0.0f;
        
        do {
            
            // Repeat until the change exceeds heightRangeMin. For example, with last at 5, a draw
            // of +1 clamps to 5, the difference is 0, and the loop draws again.
            result = lastHeight + Random.Range (-heightRangeMax, heightRangeMax);
            
            if (result > heightMax)
                result = heightMax;
            
            else if (result < heightMin)
                result = heightMin;
            
        } while (Mathf.Abs (result - lastHeight) <= heightRangeMin);
        
        lastHeight = result;
        
        return result;
    }
}

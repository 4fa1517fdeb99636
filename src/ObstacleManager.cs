/*
 * Spawns rows of obstacles on platforms, moves them left each frame by GamePlayManager.speed, and
 * destroys them once they pass farLeft.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour {

	public GameObject[] obstacle;

	private List<GameObject> obstacles = new List<GameObject>();

	// Use this for initialization
	void Start () {
		// i stays at 0, because RemoveAt shifts the next item into index 0.
		for(int i=0; i<obstacles.Count;) {
			Destroy(obstacles[i]);
			obstacles.RemoveAt(i);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameState.Is(GameState.State.InGame) || !GameStateManager.reloadLevel)
			UpdatePositions();
	}

	void UpdatePositions() {		
		for(int i=0; i<obstacles.Count; i++) {
			obstacles[i].transform.position = new Vector3(obstacles[i].transform.position.x-GamePlayManager.speed, obstacles[i].transform.position.y, obstacles[i].transform.position.z);

			if(obstacles[i].transform.position.x <= GamePlayManager.farLeft) {
				Destroy(obstacles[i]);
				obstacles.RemoveAt(i);
				// Steps back so the item shifted into index i is not skipped.
				i--;
			}
		}
	}

	public void GenerateObstacleCheck(Vector3 inPosition, float inWidth, float inHeight)
	{
		float value = Random.value;
		// The int form of Random.Range excludes the max, so type is 0 or 1. Type 1 halves chance
		// to 37.5. Example: with platformHitCounter 15, type 0 spawns when value < 0.2 and type 1
		// when value < 0.4.
		int type = Random.Range(0,2);
		float chance = 75f;
		if(type==1) chance/=2;

		if (value < GamePlayManager.platformHitCounter/chance) {
			AddObstacles(inPosition, inWidth, inHeight, type);
		}
	}

	public void AddObstacles(Vector3 inPosition, float inWidth, float inHeight, int type) {		
		Vector3 position = new Vector3(inPosition.x, inPosition.y, inPosition.z-4.5f);

		float scaleBound = obstacle[type].transform.localScale.x*0.6f;
		// Example: inWidth 6 and obstacle scale 1 give bound 3 - 0.6 = 2.4, so x falls within ±2.4
		// of the platform centre.
		float bound = inWidth/2 - scaleBound; //obstacle translate hack

		position.x = Random.Range(position.x-bound,position.x+bound);
		position.y = position.y + inHeight/2;

		// Ten copies, one unit apart in z, from z - 4.5 to z + 4.5.
		for(int z=0; z<10; z++) {
			obstacles.Add(Instantiate(obstacle[type], position, Quaternion.identity));
			obstacles[obstacles.Count - 1].transform.position = position;
			obstacles[obstacles.Count - 1].transform.Rotate(Vector3.left, 45.0f); //obstacle translate hack
			position.z = position.z+1;
		}
	}
}

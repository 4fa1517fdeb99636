using UnityEngine;

public class PickupManager : MonoBehaviour {

	public GameObject pickup;

	private GameObject[,] pickups = null;
	private float baseValueY = 0;
	private float baseValueX = 0;
	private int sizeX = 6;
	private int sizeY = 6;
	private float scaleBound = 0.75f; //1 = x size, should be one step up in pickup size
	private bool pickupInit = false;
	public bool pickupActive = true;

	//NOTE: Just an arbitrary string used for all shape building
	//Size of Platform has to equal the string length (8x8), [if 8] ~ 0 - 6. [if 5] ~ 0 - 3
	string[] shapes8 = 
	{
	"****************************************************************",
	"..****...******.**.**.****.**.************.**.**.*....*...****..",
	"...**......**.....****..********..****....****...**..**.**....**",
	"...**.....****...******.********...**......**......**......**...",
	"....*.......**......***.****************....***.....**......*...",
	"...*......**.....***....****************.***......**.......*....",
	"...**......**......**......**...********.******...****.....**..."	
	};
	string[] shapes5 = 
	{
	"*************************",
	"..*...***.*****.***...*..",
	"*.*.*.***.*****.***.*.*.*",
	"..*...***.*****..*....*..",
	"..*....**.*****..**...*..",
	"..*...**..*****.**....*..",
	"..*....*..*****.***...*.."
	};

	// Use this for initialization
	void Start () {
		pickupInit = false;
	}

	void PickUpInit() {
		PickUpInitShape();
		pickupInit = true;
	}

	void PickUpInitBlock() {
		sizeY = 5; //Offset (5)
		// Only reached when GetShape returns "", which happens for a size of 0, that is a platform
		// width below 1.
		sizeX = (int)this.gameObject.transform.localScale.x+2; //Offset (+2)
		pickups = new GameObject[sizeX,sizeY];

		for(int xx=0; xx<sizeX; xx++) {
			for(int yy=0; yy<sizeY; yy++) {
				pickups[xx,yy] = Instantiate(pickup, new Vector3(999,999,999), Quaternion.identity);
				pickups[xx,yy].transform.Rotate(90, 0, 0); //animation translate hack
			}
		}
	}

	void PickUpInitShape() {
		sizeY = GetSize((int)this.gameObject.transform.localScale.x);
		sizeX = sizeY;
		string shape = GetShape(sizeY);

		if(shape=="") {  //Block pickup sizing (no shape)			
			PickUpInitBlock();
			return;
		}

		pickups = new GameObject[sizeX,sizeY];
		int index = shape.Length-1; //for reverse draw (search for *)
				
		for(int xx=0; xx<sizeX; xx++) {
			for(int yy=0; yy<sizeY; yy++) {
				// The shape is read back to front and transposed into [yy,xx]. At size 5, xx=0,
				// yy=0 reads character 24. Transposing stays in range only because sizeX equals
				// sizeY here.
				if(shape[index-(xx*sizeY+yy)] == '*') {
					pickups[yy,xx] = Instantiate(pickup, new Vector3(999,999,999), Quaternion.identity);
					pickups[yy,xx].transform.Rotate(90, 0, 0); //animation translate hack
				} else {
					pickups[yy,xx] = null;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(GameState.Is(GameState.State.InGame) || !GameStateManager.reloadLevel)
		if(pickupActive) {
			if(pickups!=null) {
				baseValueY = (this.gameObject.transform.position.y + (this.gameObject.transform.localScale.y/2) + scaleBound+1); //Set Y base at top of platform + weapon size (1) //Offset (+1)
							
				// Spacing is 0.75. For sizeX 8 the half width is 3.0, so columns run from x-3.0 to
				// x+2.25.
				float halfX = sizeX*scaleBound/2;
				baseValueX = (this.gameObject.transform.position.x - halfX);
				
				for(int xx=0; xx<sizeX; xx++) {
					for(int yy=0; yy<sizeY; yy++) {	
						if(pickups[xx,yy] != null) {
							float bounce = Bounce(pickups[xx,yy].transform.position);
							pickups[xx,yy].transform.position = new Vector3(baseValueX+(xx*scaleBound), baseValueY+(yy*scaleBound)+bounce, 0);
							// Unity treats a destroyed object as null after this frame, so the
							// null check above skips it from then on.
							if(pickups[xx,yy].transform.position.x <= GamePlayManager.farLeft) //Destroy if not visible
								Destroy(pickups[xx,yy]);
						}
					}
				}
			} else if(!pickupInit){
				// pickupInit stops a rebuild after the grid has been built once.
				PickUpInit();
			}
		}
	}

	// The pickups are objects of their own, so they go with the platform.
	void OnDestroy() {
		if(pickups!=null)
			foreach(GameObject p in pickups)
				if(p != null)
					Destroy(p);
	}
			
	private float Bounce(Vector3 inPosition) {
		// The phase follows x, so neighbouring columns bob out of step as the platform moves; the
		// amplitude is 0.18.
		float rate = Time.deltaTime*3f + inPosition.x*-0.75f;
		return Mathf.Sin(rate)*0.18f;
	}
	
	/// <summary>
	/// Widths of 8 or more give 8, widths of 5 to 7 give 5, and smaller widths stay as they are,
	/// making a full square of that size.
	/// </summary>
	public int GetSize(int inWidth) {
		//8x8 - 8, 5x5+1 - 5 //could have a full size offset +1
		if(inWidth >= 8) return 8;
		else if(inWidth >= 5) return 5;
		return inWidth;
	}
	
	public string GetShape(int inSize) {
		string shape = "";
		if(inSize == 8) shape = shapes8[Random.Range(0,shapes8.Length)];
		else if(inSize == 5) shape = shapes5[Random.Range(0, shapes5.Length)];
		else {
			for(int i=0; i<inSize*inSize; i++) {
				shape+="*";
			}		
		}
		return shape;
	}
}

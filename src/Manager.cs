/*
 * Runs a match-three tile game on a SIZE×SIZE grid: equal tiles merge in threes into a tile worth
 * three times as much, and a swipe slides tiles toward one edge. Update turns a mouse
 * press-and-release into a swipe, checkAndSwipe picks a direction, and moveCellsX or moveCellsY
 * changes the values grid and the Box objects under boxesView together. Each successful move
 * spawns a tile through CreateRandBox, which ends the game when the board is full and no move is
 * left. The state field gates input, and the menu methods switch it between play and the menus.
 * Score and best score are shown on screen, and the best score is kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using GoogleMobileAds.Api;
public class Manager : MonoBehaviour {
	/// <summary>
	/// Start looks up scene objects named "cell_i_j" for every i and j below SIZE, so the scene
	/// must contain that many cells or GameObject.Find returns null and Start throws.
	/// </summary>
	public int SIZE = 6;
	public GameObject mainMenu;
	public GameObject finalMenu;
	public GameObject menu6561;
	public GameObject boxesView;
	public GameObject boxTemplate;
	public GameObject scoreView;
	public GameObject bestView;
	public GameObject finalScore;
	public GameObject fieldView;
	public GameObject finalScore2;
	public Transform[,] positions;
	/// <summary>
	/// Indexed [row, column], matching Box positions (x = column, y = row); 0 means empty,
	/// otherwise the cell holds the tile's value.
	/// </summary>
	public int[,] values;
	public Sprite[] boxes;
	private int score;
	private int bestScore;
	/// <summary>
	/// True while no press is being tracked; the first held frame records the start point and
	/// clears this flag.
	/// </summary>
	private bool firstPress = true;
	private Vector3 startMoveVector;
	private Vector3 endMoveVector;
	private int state; //0 - menu, 1 - play
	/// <summary>
	/// Smallest drag distance, in world units, that counts as a swipe on either axis.
	/// </summary>
	private float stepDelta;
	/// <summary>
	/// Keeps the 6561 pause to once per game; StartGame clears it.
	/// </summary>
	private bool getted6561;

	/// <summary>
	/// Builds the grids, hides the placeholder cell sprites and derives the swipe threshold from
	/// the spacing of the first two cells.
	/// </summary>
	void Start () {
		values = new int[SIZE,SIZE];
		positions = new Transform[SIZE,SIZE];
		for(int i=0;i<SIZE;i++){
			for(int j=0;j<SIZE;j++){
				positions[i,j] = GameObject.Find("cell_"+i+"_"+j).transform;
				positions[i,j].gameObject.GetComponent<SpriteRenderer>().enabled  = false;
				values[i,j] = 0;
			}
		}
		// For example, cells 1.2 units apart give a threshold of 0.6.
		stepDelta = (positions[0,1].position.x - positions[0,0].position.x)/2f;
	}

	/// <summary>
	/// Input is read only in state 1. The start point comes from the first frame the button is
	/// held, and the end point is updated each later frame and again on release.
	/// </summary>
	void Update () {
		if(state==1){
			if(Input.GetMouseButton(0)){
				if(firstPress){
					firstPress = false;
					startMoveVector = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				}
				else{
					endMoveVector = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				}
			}
			else{
				endMoveVector = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);

				// Only fires when a press was tracked, so a release with no press seen in play
				// does nothing.
				if(!firstPress){

					checkAndSwipe();



				}
				firstPress = true;
			}

		}

	}

	public void More(){
		Application.OpenURL ("http://play.google.com/store/search?q=pub:Sample+Studio");
	}

	public void Share(){
		string storeLink = "#samplestudio https://link.example/6561";
		// Chooses Russian or English text from the system language; both include the current
		// score.
		if(Application.systemLanguage == SystemLanguage.Russian){
		GetComponent<ShareBunch>().ShareText("Я набрал "+score+" в игре 6561. Это еще интереснее, чем 2048! "+storeLink);
		}
		else{
			GetComponent<ShareBunch>().ShareText("I've got "+score+" points in 6561 game. It is more interesting than 2048! "+storeLink);

		}

	}

	/// <summary>
	/// Setting state to 0 stops swipe handling at once, while the end screen appears after the
	/// delay.
	/// </summary>
	private void Loose(){
		state = 0;
		StartCoroutine (LooseWait(2f));

	}

	/// <summary>
	/// Clears the tiles, shows the final menu with score and best score, and calls GameOver on the
	/// Admob component.
	/// </summary>
	private IEnumerator LooseWait(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		ClearField();
		finalMenu.SetActive(true);
		fieldView.SetActive(false);
		finalScore.GetComponent<Text>().text = ""+score+"\n"+bestScore;
		GetComponent<Admob>().GameOver();
	}

	/// <summary>
	/// Pauses play and shows the 6561 menu after one second; PlayNext resumes.
	/// </summary>
	public void get6561(){
		if(!getted6561){
		getted6561 =true;
		state = 0;
		StartCoroutine (Get6561(1f));
		}

	}

	private IEnumerator Get6561(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		menu6561.SetActive(true);
			finalScore2.GetComponent<Text>().text = ""+score+"\n"+bestScore;
	}

	public void PlayNext(){
		state = 1;
		menu6561.SetActive(false);
	}
	/// <summary>
	/// Vertical wins only when |dy| &gt; |dx|; otherwise the x branches are tried. Example with
	/// threshold 0.5: delta (1.0, 0.4) is a right move, (0.3, 0.9) is up, and (0.2, 0.3) does
	/// nothing. A tile is spawned only if the move changed the board.
	/// </summary>
	private void checkAndSwipe(){
		Vector3 delta = endMoveVector-startMoveVector;
		bool gotCheck = false;
		if(delta.y>stepDelta && Mathf.Abs(delta.y)>Mathf.Abs(delta.x)){
			if(checkRowsY(1)){
				gotCheck = moveCellsY(1);
			}

		}
		else if(delta.y<-stepDelta && Mathf.Abs(delta.y)>Mathf.Abs(delta.x)){
			if(checkRowsY(-1)){
				gotCheck = moveCellsY(-1);
			}
		}
		else if(delta.x>stepDelta){
			if(checkRowsX(1)){
			gotCheck =moveCellsX(1);
			}

		}
		else if(delta.x<-stepDelta && checkRowsX(-1)){
			gotCheck = moveCellsX(-1);
		}
		if(gotCheck)CreateRandBox();
	}

	/// <summary>
	/// Always returns true, so whether a move counts depends only on moveCellsX.
	/// </summary>
	private bool checkRowsX(int offset){
		return true;
	}

	private bool checkRowsY(int offset){
		return true;
	}

	/// <summary>
	/// dir &gt; 0 packs each row toward column SIZE-1, and dir &lt; 0 toward column 0. Merges run
	/// first, then tiles slide. With onlycheck set, it returns true at the first possible merge or
	/// slide without changing anything, which is how CreateBoxAtPos tests for game over.
	/// </summary>
	private bool moveCellsX(int dir,bool onlycheck = false){
		int sPos = SIZE-1;
		
		bool goWork = false;
		bool complete = false;
		bool complete2 = false;
		if(dir>0){
			for(int i=0;i<SIZE;i++){
				
				// For each tile, the scan goes away from the target edge and finds the nearest
				// non-zero tile j1 and the next non-zero tile j2 beyond it, skipping gaps.
				for(int j=SIZE-1;j>=0;j--){
					if(values[i,j]==0)continue;

					if(j>1){
						for(int j1 = j-1;j1>=1;j1--){
							complete2 = false;
							for(int j2 = j1-1;j2>=0;j2--){
								// If all three are equal, j1 and j2 are destroyed and j is
								// tripled; any unequal pair stops the search. Example moving
								// right: row [3,0,3,3] gives j=3, j1=2, j2=0, and the result is 9
								// at column 3 with 9 added to the score.
								if(values[i,j1]!=0 && values[i,j2]!=0){
									if(values[i,j]==values[i,j1] && values[i,j]==values[i,j2]){
										if(onlycheck){
											return true;
										}
										Destroy(getObjectAt(j1,i));
										Destroy(getObjectAt(j2,i));
										Box b = getBoxAt(j,i);
										if(b!=null){
										b.setValue(b.value*3,getSprite(b.value*3));
										values[i,j1] = 0;
										values[i,j2] = 0;
										values[i,j] = b.value;
										addScore(b.value);
										goWork = true;
										 complete=true;
										}
										else{
											Debug.Log("null at "+j1+","+i);
										}
										complete2 = true;
										break;
										
									}

									else{
										complete2 = true;
										break;
									}
								}
							}
							if(complete2)break;
						}
					}
				}
				if(goWork){
					continue;
				}
			}

			// Slide pass: sPos is the next free slot from the right edge, and each tile not
			// already there moves to it.
			for(int i=0;i<SIZE;i++){
				sPos = SIZE-1;
				for(int j=SIZE-1;j>=0;j--){
					if(values[i,j]==0){
						continue;
					}

					if(values[i,j]!=0 && sPos!=j){
						
						Box b = getBoxAt(j,i);
						
						if(b!=null){
							if(onlycheck){
								return true;
							}

							values[i,j] = 0;
							values[i,sPos] = b.value;
							b.movePosition(sPos,i);
							goWork = true;
							sPos--;
						}

						else{
							// With no Box found, the tile stays where it is and the next slot
							// becomes the cell just left of it.
							sPos = j-1;
							Debug.Log("null1 at "+j+","+i);
						}
						
					}
					else{
						sPos = j-1;
					}
				}
				
			}
		}
		else{

			// Mirror of the rightward branch, scanning from column 0 and filling slots upward from
			// 0.
			for(int i=0;i<SIZE;i++){
				
				for(int j=0;j<SIZE;j++){
					if(values[i,j]==0)continue;
					if(j<SIZE-1){
						for(int j1 = j+1;j1<SIZE-1;j1++){
							complete2 = false;
							for(int j2 = j1+1;j2<SIZE;j2++){
								if(values[i,j1]!=0 && values[i,j2]!=0){
									if(values[i,j]==values[i,j1] && values[i,j]==values[i,j2]){
										if(onlycheck){
											return true;
										}
										Destroy(getObjectAt(j1,i));
										Destroy(getObjectAt(j2,i));
										Box b = getBoxAt(j,i);
										if(b!=null){
											b.setValue(b.value*3,getSprite(b.value*3));
											values[i,j] = b.value;
											addScore(b.value);
											values[i,j1] = 0;
											values[i,j2] = 0;

											goWork = true;
											complete=true;
										}
										else{
											Debug.Log("null at "+j1+","+i);
										}
										complete2 = true;
										break;
										
									}

									else{
										complete2 = true;
										break;
									}
								}
							}
							if(complete2)break;
						}
					}
				}
				if(goWork){
					continue;
				}
			}

			for(int i=0;i<SIZE;i++){
				sPos = 0;
				for(int j=0;j<SIZE;j++){
					if(values[i,j]==0){
						continue;
					}

					if(values[i,j]!=0 && sPos!=j){
						if(onlycheck){
							return true;
						}
						Box b = getBoxAt(j,i);
						
						if(b!=null){
							values[i,j] = 0;
							values[i,sPos] = b.value;
							b.movePosition(sPos,i);
							goWork = true;
							sPos++;
						}

						else{
							sPos = j+1;
							Debug.Log("null1 at "+j+","+i);
						}
						
					}
					else{
						sPos = j+1;
					}
				}
			}
		}
		return goWork;
	}
	/// <summary>
	/// Same algorithm as moveCellsX applied to columns: dir &lt; 0 packs toward row SIZE-1, and dir
	/// &gt; 0 (an upward swipe) toward row 0.
	/// </summary>
	private bool moveCellsY(int dir,bool onlycheck = false){
		
		int sPos = SIZE-1;
		
		bool goWork = false;
		bool complete = false;
		bool complete2 = false;
		if(dir<0){
			for(int i=0;i<SIZE;i++){
				
				for(int j=SIZE-1;j>=0;j--){
					if(values[j,i]==0)continue;

					if(j>0){
						for(int j1 = j-1;j1>=1;j1--){
							complete2 = false;
							for(int j2 = j1-1;j2>=0;j2--){
								if(values[j1,i]!=0 && values[j2,i]!=0){
									if(values[j,i]==values[j1,i] && values[j,i]==values[j2,i]){
										if(onlycheck){
											return true;
										}
										Destroy(getObjectAt(i,j1));
										Destroy(getObjectAt(i,j2));
										Box b = getBoxAt(i,j);
										if(b!=null){
										b.setValue(b.value*3,getSprite(b.value*3));
										values[j1,i] = 0;
										values[j2,i] = 0;
										values[j,i] = b.value;
										addScore(b.value);
										complete=true;
										goWork = true;
										}
										else{
											Debug.Log("null at "+j1+","+i);
										}
										complete2 = true;
										break;
										
									}

									else{
										complete2 = true;
										break;
									}
								}
							}
							if(complete2)break;
						}
					}
				}
				if(complete){
					continue;
				}
			}

			// Slide pass filling from row SIZE-1 downward in index.
			for(int i=0;i<SIZE;i++){
				sPos = SIZE-1;
				for(int j=SIZE-1;j>=0;j--){
					if(values[j,i]==0){
						continue;
					}
					if(values[j,i]!=0 && sPos!=j){
						if(onlycheck){
							return true;
						}
						Box b = getBoxAt(i,j);
						
						if(b!=null){
							values[j,i] = 0;
							values[sPos,i] = b.value;
							b.movePosition(i,sPos);
							goWork = true;
							sPos--;
						}

						else{
							sPos = j-1;
							Debug.Log("null1 at "+i+","+j);
						}
						
					}
					else{
						sPos = j-1;
					}
				}
				
			}
		}
		else{

			// Mirror branch, merging and packing toward row 0.
			for(int i=0;i<SIZE;i++){
				
				for(int j=0;j<SIZE;j++){
					if(values[j,i]==0)continue;
					if(j<SIZE-1){
						for(int j1 = j+1;j1<SIZE-1;j1++){
							complete2 = false;
							for(int j2 = j1+1;j2<SIZE;j2++){
								if(values[j1,i]!=0 && values[j2,i]!=0){
									if(values[j,i]==values[j1,i] && values[j,i]==values[j2,i]){
										if(onlycheck){
											return true;
										}
										Destroy(getObjectAt(i,j1));
										Destroy(getObjectAt(i,j2));
										Box b = getBoxAt(i,j);
										if(b!=null){
											b.setValue(b.value*3,getSprite(b.value*3));
											values[j,i] = b.value;
											addScore(b.value);
											values[j1,i] = 0;
											values[j2,i] = 0;
											complete=true;
											goWork = true;
										}
										else{
											Debug.Log("null at "+i+","+j1);
										}
										complete2 = true;
										break;
										
									}

									else{
										complete2 = true;
										break;
									}
								}
							}
							if(complete2)break;
						}
					}
				}
				if(complete){
					continue;
				}
			}

			for(int i=0;i<SIZE;i++){
				sPos = 0;
				for(int j=0;j<SIZE;j++){
					if(values[j,i]==0){
						continue;
					}
					if(values[j,i]!=0 && sPos!=j){
						if(onlycheck){
							return true;
						}
						Box b = getBoxAt(i,j);
						
						if(b!=null){
							values[j,i] = 0;
							values[sPos,i] = b.value;
							b.movePosition(i,sPos);
							goWork = true;
							sPos++;
						}

						else{
							sPos = j+1;
							Debug.Log("null1 at "+i+","+j);
						}
						
					}
					else{
						sPos = j+1;
					}
				}
			}
		}
		return goWork;
	}


	/// <summary>
	/// Linear search of boxesView's children by Box.pos; returns null if no child sits at (x, y).
	/// </summary>
	private GameObject getObjectAt(int x,int y){
		foreach(Transform t in boxesView.transform){
			Box b = t.gameObject.GetComponent<Box>();
			if(b.pos.x ==x && b.pos.y==y){
				return t.gameObject;
			}
		}
		return null;
	}
	private Box getBoxAt(int x,int y){
		GameObject go = getObjectAt(x,y);
		if(go!=null){
		return go.GetComponent<Box>();
			}
		return null;
	}

	/// <summary>
	/// A new best score is written to PlayerPrefs right away, so it persists even if the game is
	/// left mid-round.
	/// </summary>
	private void addScore(int x){
		score+=x;
		scoreView.GetComponent<Text>().text = ""+score;
		if(bestScore<score){
			bestScore = score;
			PlayerPrefs.SetInt("BestScore",score);
			bestView.GetComponent<Text>().text = ""+score;
		}
	}	



	public void StartGame(){
	mainMenu.SetActive(false);
	finalMenu.SetActive(false);
		fieldView.SetActive(true);
	Reset();
	CreateRandBox();
	CreateRandBox();
	state = 1;
	firstPress = true;
	getted6561 = false;
	}

	public void Back(){
	state = 0;
		mainMenu.SetActive(true);
		GetComponent<Admob>().GameOver();
	}

	/// <summary>
	/// The score is zeroed before addScore(0) so the display shows 0, and then the best score is
	/// reloaded from PlayerPrefs.
	/// </summary>
	private void Reset(){
	for(int i=0;i<SIZE;i++){
		for(int j=0;j<SIZE;j++){
			values[i,j] = 0;
		}
	}
	ClearField();
	score = 0;
	addScore(0);
	bestScore = 0;
	bestScore =	PlayerPrefs.GetInt("BestScore");
	bestView.GetComponent<Text>().text = ""+bestScore;

}

	private void ClearField(){
		foreach(Transform t in boxesView.transform){
			Destroy(t.gameObject);
		}
	}

	/// <summary>
	/// Returns the value for a new tile: 1 on an empty board, otherwise the smallest tile value, or
	/// three times it at random when cnt &gt; 1.
	/// </summary>
	private int getMinValue(){
		int min = 999999;
		int cnt = 0;
		for(int i=0;i<SIZE;i++){
			for(int j=0;j<SIZE;j++){
				if(values[i,j]>0){
					if(values[i,j]<min){
						min = values[i,j];
						// cnt counts how many times the running minimum dropped, so it depends on
						// scan order: values met as 9, 3, 1 give cnt 3, while 1, 3, 9 give cnt 1.
						cnt++;
					}
				}
			}
		}
		if(min<1 || min>=999999)return 1;
		if(cnt>1){
			// Random.Range(0,2) returns 0 or 1, so each choice has an even chance.
			return (Random.Range(0,2)<1)?min:min*3;
		}
		return min;
	}

	public int getEmpty(){
		int cnt = 0;
		for(int i=0;i<SIZE;i++){
			for(int j=0;j<SIZE;j++){
				if(values[i,j]==0)cnt++;
			}
		}
		return cnt;
	}

	/// <summary>
	/// A full board here ends the game instead of spawning a tile.
	/// </summary>
	public void  CreateRandBox(){

		if(getEmpty()<=0){
			Loose();
		return;
		}
	bool trip = true;
		// Picks random cells until an empty one turns up; the check above guarantees one exists,
		// so the loop ends.
		while(trip){
		
		int x = Random.Range(0,SIZE);
		int y = Random.Range(0,SIZE);
		if(values[y,x]==0){
			trip = false;
			CreateBoxAtPos(x,y);
			}
		else{
			trip = true;
			}
		}
	}

	/// <summary>
	/// x is the column and y the row, so the value goes into values[y, x] and the Box gets the same
	/// coordinates.
	/// </summary>
	public void CreateBoxAtPos(int x,int y){
	
	values[y,x] = getMinValue();
	GameObject go = Instantiate(boxTemplate);
	go.transform.parent = boxesView.transform;
	go.GetComponent<Box>().setPosition(x,y);
	go.GetComponent<Box>().setValue(values[y,x],getSprite(values[y,x]));
		// After filling the last empty cell, the board is tested in all four directions with
		// onlycheck, and the game is lost if none can merge or slide.
		if(getEmpty()<=0 &&
		!moveCellsX(1,true) && !moveCellsX(-1,true) && !moveCellsY(1,true) && !moveCellsY(-1,true)){

		Loose();
}


}
	/// <summary>
	/// Maps powers of three from 1 (3^0) to 177147 (3^11) to boxes[0] through boxes[11]; for
	/// example, 81 = 3^4 gives boxes[4]. boxes needs at least twelve entries for the largest value.
	/// </summary>
	public Sprite getSprite(int val){
		switch(val){
		case 1:
			return boxes[0];
		case 3:
			return boxes[1];
		case 9:
			return boxes[2];
		case 27:
			return boxes[3];
		case 81:
			return boxes[4];
		case 243:
			return boxes[5];
		case 729:
			return boxes[6];
		case 2187:
			return boxes[7];
		case 6561:
			return boxes[8];

		case 19683:
			return boxes[9];
		case 59049:
			return boxes[10];
		case 177147:
			return boxes[11];

		}
		// Any value not in the table uses the sprite for 1.
		return boxes[0];
	}
}

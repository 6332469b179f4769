/*
 * Runs the game from a console. BuildScene puts the Manager, Admob and ShareBunch on the camera,
 * adds the board cells, menus, labels and tile sprites, then runs one frame. Main turns each input
 * line into a Manager call or a Swipe and lets three seconds of frames pass. It then prints the
 * labels of each active menu, and the board from Rows while the field shows. The tests call
 * BuildScene, Swipe, Frames and Rows directly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The host's part: builds the scene that Unity would load, runs frames, and reads commands from
/// standard input as the player's touches and button presses.
/// </summary>
public static class Program {

	public static Manager BuildScene(){
		Engine.NewScene();
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		Manager m = camera.AddComponent<Manager>();
		camera.AddComponent<Admob>();
		camera.AddComponent<ShareBunch>();
		// Cell c of row r sits at x = c, y = -r, so rows run down the screen and each cell is one
		// world unit across.
		for(int r=0;r<m.SIZE;r++){
			for(int c=0;c<m.SIZE;c++){
				GameObject cell = new GameObject("cell_"+r+"_"+c);
				cell.AddComponent<SpriteRenderer>();
				cell.transform.position = new Vector3(c,-r);
			}
		}
		m.mainMenu = new GameObject("mainMenu");
		m.finalMenu = Hidden("finalMenu");
		m.menu6561 = Hidden("menu6561");
		m.fieldView = Hidden("fieldView");
		m.boxesView = Child("boxesView",m.fieldView);
		m.boxTemplate = new GameObject("boxTemplate");
		m.boxTemplate.AddComponent<Box>();
		m.boxTemplate.AddComponent<SpriteRenderer>();
		m.scoreView = Label("scoreView",m.fieldView);
		m.bestView = Label("bestView",m.fieldView);
		m.finalScore = Label("finalScore",m.finalMenu);
		m.finalScore2 = Label("finalScore2",m.menu6561);
		// Sprite i is named 3 to the power i, which runs from 1 up to 177147 at i = 11; the sprite
		// named 6561 is at index 8.
		m.boxes = Enumerable.Range(0,12).Select(i => new Sprite{ name = ""+(int)Math.Pow(3,i) }).ToArray();
		// This frame runs Start on every active behaviour, so Admob has an interstitial loaded
		// before the first command; behaviours under the hidden menus do not start yet.
		Engine.Frame();
		return m;
	}

	private static GameObject Hidden(string name){
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	private static GameObject Child(string name,GameObject parent){
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	private static GameObject Label(string name,GameObject parent){
		GameObject go = Child(name,parent);
		go.AddComponent<Text>();
		return go;
	}

	/// <summary>
	/// A touch from the middle of the board: press, then release one frame later dx, dy cells away.
	/// </summary>
	public static void Swipe(float dx,float dy){
		// With SIZE 6 the press lands between the middle cells in both directions. World y grows
		// upward while rows go down, so dy 1 is a swipe up; press and release fall in separate
		// frames.
		Input.mousePosition = new Vector3(2.5f,-2.5f);
		Input.leftButtonDown = true;
		Engine.Frame();
		Input.mousePosition = new Vector3(2.5f+dx,-2.5f+dy);
		Input.leftButtonDown = false;
		Engine.Frame();
	}

	public static void Frames(float seconds){
		// Time.deltaTime is 1/64, so 3 seconds gives exactly 192 frames.
		for(float t=0;t<seconds;t+=Time.deltaTime){
			Engine.Frame();
		}
	}

	/// <summary>
	/// The board as rows of tile values read from the Box objects, . for an empty cell.
	/// </summary>
	public static string[] Rows(Manager m){
		string[,] cells = new string[m.SIZE,m.SIZE];
		foreach(Transform t in m.boxesView.transform){
			Box b = t.GetComponent<Box>();
			cells[(int)b.pos.y,(int)b.pos.x] = ""+b.value;
		}
		return Enumerable.Range(0,m.SIZE).Select(r => string.Join(" ",Enumerable.Range(0,m.SIZE).Select(c => cells[r,c] ?? "."))).ToArray();
	}

	private static void Print(Manager m){
		foreach(GameObject menu in new[]{ m.mainMenu, m.fieldView, m.finalMenu, m.menu6561 }){
			if(!menu.activeSelf)continue;
			// Only direct children that carry a Text are listed, and line breaks become " / ", so
			// a label holding 0 and 50 on two lines prints as "0 / 50".
			Console.WriteLine("["+menu.name+"]"+string.Concat(menu.transform.Cast<Transform>()
				.Where(t => t.GetComponent<Text>()!=null)
				.Select(t => " "+t.gameObject.name+" "+t.GetComponent<Text>().text.Replace("\n"," / "))));
		}
		if(m.fieldView.activeSelf){
			Console.WriteLine(string.Join("\n",Rows(m)));
		}
	}

	public static void Main(){
		Manager m = BuildScene();
		Console.WriteLine("commands: start, left, right, up, down, back, next, share, more, quit");
		Print(m);
		string line;
		while((line = Console.ReadLine())!=null && line.Trim()!="quit"){
			Console.WriteLine("> "+line);
			switch(line.Trim()){
			case "start": m.StartGame(); break;
			case "left": Swipe(-1,0); break;
			case "right": Swipe(1,0); break;
			case "up": Swipe(0,1); break;
			case "down": Swipe(0,-1); break;
			case "back": m.Back(); break;
			case "next": m.PlayNext(); break;
			case "share": m.Share(); break;
			case "more": m.More(); break;
			default: Console.WriteLine("unknown command"); break;
			}
			// Three seconds covers the timed steps the tests wait for, such as a game ending two
			// seconds after its last move, so the state is settled before it prints.
			Frames(3f);
			Print(m);
		}
	}
}

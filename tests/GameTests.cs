/*
 * Drives the scene through Manager calls and Program's Swipe and Frames. It checks the board
 * through Program.Rows, and also checks label text, which menus are active and lines in the
 * captured output. Play swaps the random opening tiles for a given layout, so each rule is tried
 * on known tiles. Timed steps are checked just before and just after their delay.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene as a player does. The engine state is static, so each test builds the
/// scene anew with no prefs file, and reads the log.
/// </summary>
public class GameTests {
	private readonly StringWriter log = new StringWriter();
	private Manager m;

	public GameTests(){
		// With no prefs file the stored best score reads as zero.
		File.Delete("PlayerPrefs.txt");
		// Debug.Log writes to the console, so ad, share and URL calls end up in log for the
		// asserts.
		Console.SetOut(log);
		m = Program.BuildScene();
	}

	// Starts a game on the given rows, top first, instead of its two random tiles.
	private void Play(params string[] rows){
		m.StartGame();
		// Each tile leaves boxesView at once, and values is cleared to match, so only the tiles
		// that Put places remain.
		foreach(Transform t in m.boxesView.transform)UnityEngine.Object.Destroy(t.gameObject);
		m.values = new int[m.SIZE,m.SIZE];
		for(int y=0;y<rows.Length;y++)Put(y,rows[y]);
	}

	// Places tiles on row y, "." for none, through the game's own CreateBoxAtPos.
	private void Put(int y,string row){
		string[] cells = row.Split(' ');
		for(int x=0;x<cells.Length;x++){
			if(cells[x]==".")continue;
			m.CreateBoxAtPos(x,y);
			m.values[y,x] = int.Parse(cells[x]);
			// The new box is taken to be boxesView's last child. A value of 6561 here also calls
			// get6561.
			m.boxesView.transform.Cast<Transform>().Last().GetComponent<Box>().setValue(m.values[y,x],m.getSprite(m.values[y,x]));
		}
	}

	private string Cell(int row,int col){
		return Program.Rows(m)[row].Split(' ')[col];
	}

	private string[] Tiles(){
		return Program.Rows(m).SelectMany(r => r.Split(' ')).Where(c => c!=".").ToArray();
	}

	private static string Text(GameObject go){
		return go.GetComponent<Text>().text;
	}

	private int InterstitialsShown(){
		return log.ToString().Split('\n').Count(l => l.StartsWith("Interstitial ") && l.EndsWith(" shown"));
	}

	[Fact]
	public void StartHidesTheMenuAndPlacesTwoTilesOfOne(){
		m.StartGame();
		Program.Frames(1);
		Assert.False(m.mainMenu.activeSelf);
		Assert.True(m.fieldView.activeSelf);
		Assert.Equal(new[]{ "1", "1" }, Tiles());
		Assert.Equal("0", Text(m.scoreView));
	}

	[Fact]
	public void ThreeEqualTilesMergeIntoTheirTripleScoreItAndSpawnOneTile(){
		// Three 1s merge into a 3 at column 5 and one new tile appears, so two tiles remain. One
		// second is 64 frames, enough for the merged box to reach its cell at 20 units a second.
		Play("1 1 1 . . .");
		Program.Swipe(1,0);
		Program.Frames(1);
		Assert.Equal("3", Cell(0,5));
		Assert.Equal(2, Tiles().Length);
		Assert.Equal("3", Text(m.scoreView));
		Box merged = m.boxesView.transform.Cast<Transform>().Select(t => t.GetComponent<Box>()).First(b => b.pos.x==5 && b.pos.y==0);
		Assert.Equal(m.positions[0,5].position, merged.transform.position);
	}

	[Fact]
	public void ASwipeThatChangesNothingSpawnsNothing(){
		Play("1 . . . . .");
		// A lone tile in the top left corner cannot move left or up, so neither swipe adds a tile.
		Program.Swipe(-1,0);
		Program.Swipe(0,1);
		Assert.Equal(new[]{ "1" }, Tiles());
	}

	[Fact]
	public void TheBestScoreIsKeptForTheNextGame(){
		Play("1 1 1 . . .");
		Program.Swipe(1,0);
		// BuildScene starts a new scene but keeps the prefs file, so the best of 3 carries over.
		m = Program.BuildScene();
		m.StartGame();
		Assert.Equal("0", Text(m.scoreView));
		Assert.Equal("3", Text(m.bestView));
	}

	[Fact]
	public void AFullBoardWithNoMoveEndsTheGameAfterTwoSecondsWithAnAd(){
		PlayerPrefs.SetInt("BestScore",50);
		Play(". 3 1 3 1 3",
			"3 1 3 1 3 1",
			"1 3 1 3 1 3",
			"3 1 3 1 3 1",
			"1 3 1 3 1 3",
			"3 1 3 1 3 1");
		// Sliding the top row left fills the board once a tile lands in the gap, and no move is
		// left. The final menu waits two seconds, so 1.9 is too early and 2.1 is past it; it shows
		// score 0 and the preset best of 50.
		Program.Swipe(-1,0);
		Program.Frames(1.9f);
		Assert.False(m.finalMenu.activeSelf);
		Program.Frames(0.2f);
		Assert.True(m.finalMenu.activeSelf);
		Assert.False(m.fieldView.activeSelf);
		Assert.Equal("0\n50", Text(m.finalScore));
		Assert.Equal(1, InterstitialsShown());
	}

	[Fact]
	public void Reaching6561OpensItsMenuOnceAGameAndNextPlaysOn(){
		// Three times 2187 is 6561, whose menu opens one second after the merge.
		Play("2187 2187 2187 . . .");
		Program.Swipe(1,0);
		Program.Frames(0.9f);
		Assert.False(m.menu6561.activeSelf);
		Program.Frames(0.2f);
		Assert.True(m.menu6561.activeSelf);
		Assert.Equal("6561\n6561", Text(m.finalScore2));

		m.PlayNext();
		Assert.False(m.menu6561.activeSelf);
		// A second 6561 is built on the first empty row below row 0, and it must not open the menu
		// again.
		int row = Enumerable.Range(1,5).First(r => Program.Rows(m)[r]==". . . . . .");
		Put(row,"2187 2187 2187 . . .");
		Program.Swipe(1,0);
		Program.Frames(2);
		Assert.Equal("6561", Cell(row,5));
		Assert.False(m.menu6561.activeSelf);
	}

	[Fact]
	public void BackShowsTheMainMenuStopsPlayAndShowsAnAd(){
		Play("1 . . . . .");
		m.Back();
		// After Back the swipe must not move the tile, and the ad loaded when the scene was built
		// is shown.
		Program.Swipe(1,0);
		Assert.True(m.mainMenu.activeSelf);
		Assert.Equal("1 . . . . .", Program.Rows(m)[0]);
		Assert.Equal(1, InterstitialsShown());
	}

	[Fact]
	public void MoreOpensTheStoreAddress(){
		m.More();
		Assert.Contains("OpenURL http://play.google.com/store/search?q=pub:Sample+Studio", log.ToString());
	}

	[Fact]
	public void ShareHandsTheScoreTextToTheShareSheetInTheSystemLanguage(){
		Play("1 1 1 . . .");
		Program.Swipe(1,0);
		string lang = Environment.GetEnvironmentVariable("LANG");
		try{
			// Application.systemLanguage follows LANG, so each Share call uses one language. LANG
			// is restored afterward so later tests see the machine's own value.
			Environment.SetEnvironmentVariable("LANG","en_US.UTF-8");
			m.Share();
			Environment.SetEnvironmentVariable("LANG","ru_RU.UTF-8");
			m.Share();
		}
		finally{
			Environment.SetEnvironmentVariable("LANG",lang);
		}
		string text = log.ToString();
		Assert.Contains("putExtra(android.intent.extra.TEXT, I've got 3 points in 6561 game. It is more interesting than 2048! #samplestudio https://link.example/6561)", text);
		Assert.Contains("putExtra(android.intent.extra.TEXT, Я набрал 3 в игре 6561. Это еще интереснее, чем 2048! #samplestudio https://link.example/6561)", text);
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser())", text);
	}

	// Equal tiles merge across gaps in each direction, into the tile nearest the swipe's side; a
	// different tile between them blocks the merge.
	[Theory]
	[InlineData("3 . 3 . 3 .", 1, 0, 0, 5, "9")]
	[InlineData(". 3 . 3 . 3", -1, 0, 0, 0, "9")]
	[InlineData(". 3 . 3 . 3", 0, 1, 0, 0, "9")]
	[InlineData("3 . 3 . 3 .", 0, -1, 5, 0, "9")]
	[InlineData("3 1 3 3 . .", 1, 0, 0, 5, "3")]
	public void MergeRules(string line,int dx,int dy,int row,int col,string expected){
		// A vertical swipe takes the line as column 0, top first.
		Play(dy==0 ? new[]{ line } : line.Split(' ').Select(c => c+" . . . . .").ToArray());
		// For ". 3 . 3 . 3" with dy 1, the three 3s in column 0 gather at the top and merge into 9
		// at row 0, column 0.
		Program.Swipe(dx,dy);
		Assert.Equal(expected, Cell(row,col));
	}

	// A swipe must be longer than half a cell, and is vertical only when |y| > |x|.
	[Theory]
	[InlineData(0.4f, 0f, 2, 0)]
	[InlineData(0.9f, 0.8f, 2, 5)]
	[InlineData(0.8f, 0.9f, 0, 0)]
	public void SwipeRules(float dx,float dy,int row,int col){
		Play(". . . . . .", ". . . . . .", "1 . . . . .");
		Program.Swipe(dx,dy);
		Assert.Equal("1", Cell(row,col));
		// Only the 0.4 swipe is too short and leaves a single unmoved tile. A 0.9 by 0.8 swipe
		// counts as horizontal and moves the tile to column 5; 0.8 by 0.9 counts as vertical and
		// moves it up to row 0.
		Assert.Equal(row==2 && col==0 ? 1 : 2, Tiles().Length);
	}
}

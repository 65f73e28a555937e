/*
 * Xunit tests that play the game through Program.Command exactly as typed lines would, then check
 * the objects, texts and printed lines the game leaves behind. The constructor sends Console
 * output to a new StringWriter and calls Program.Start, so each test begins at the Title scene and
 * searches only its own printed sound and ad lines. Program and Engine keep their state in static
 * fields, which is why test parallelization is turned off for the whole assembly. The helpers
 * chain commands: starting the game, clearing stages with the A key and waiting on a condition.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

/// <summary>
/// Drives the real scripts through the host as the typed commands do, and reads what the game shows.
/// </summary>
public class GameTests {
	
	/// <summary>
	/// A fresh writer per test; sound and ad checks search only this test's lines.
	/// </summary>
	StringWriter output=new StringWriter();
	
	public GameTests () {
		Console.SetOut(output);
		Program.Start();
	}
	
	void Run (params string[] lines) {
		foreach(string line in lines){
			Program.Command(line);
		}
	}
	
	static GameObject[] Tagged (string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	static bool Shown (GameObject[] letters) { return Array.Exists(letters,letter => letter.activeSelf); }
	
	/// <summary>
	/// The downward camera maps screen x and y to ground x and z, so the point's x and z are typed;
	/// Invariant keeps a dot as the decimal mark.
	/// </summary>
	void Click (Vector3 point) {
		Run(FormattableString.Invariant($"click {point.x} {point.z}"));
	}
	
	void PlayToStageEleven () {
		// Clicking the Title button and waiting 4 s loads Main and plays stage 1's intro; the ten
		// NextStage calls then end stages 1 to 10.
		Run("click 0 0","wait 4");
		for(int stage=1;stage<11;stage++){
			NextStage();
		}
	}
	
	/// <summary>
	/// Presses A until the stage is over, then runs the next stage's intro and spawning.
	/// </summary>
	void NextStage () {
		string stage=Program.Stage();
		// At most 100 presses, each followed by 0.1 s of frames, or until the shown stage number
		// changes; the wait 5 then covers the next intro.
		for(int tries=0;tries<100 && Program.Stage()==stage;tries++){
			Run("key a","wait 0.1");
		}
		Run("wait 5");
	}
	
	/// <summary>
	/// Runs frames until done, for 20 s at most.
	/// </summary>
	void WaitUntil (Func<bool> done) {
		// Each wait 0.02 rounds to one frame of 1/60 s, so 1200 tries are 20 s.
		for(int frame=0;frame<1200 && !done();frame++){
			Run("wait 0.02");
		}
	}
	
	[Fact]
	public void PlayButtonLoadsMain () {
		// The click is handled on the next frame and the level loads at that frame's end, so wait
		// 0.1 is enough.
		Run("wait 0.5","click 0 0","wait 0.1");
		Assert.Equal("Main",Program.sceneName);
	}
	
	[Fact]
	public void ButtonWobblesRoundItsScale () {
		Run("wait 1");
		Vector3 scale=Engine.scene[0].transform.localScale;
		// The button's scale stays 0.05 away from (1, 1) in x and y, to three decimals.
		Assert.Equal(0.05,Math.Sqrt((scale.x-1)*(scale.x-1)+(scale.y-1)*(scale.y-1)),3);
	}
	
	[Fact]
	public void IntroShowsStageThenSpawnsAnEggAwayFromTheStart () {
		Run("click 0 0","wait 1.5");
		Assert.True(Shown(Program.control.stageLetters));
		Assert.Equal("01",Program.Stage());
		Assert.Empty(Tagged("Egg"));
		Run("wait 2.5");
		Assert.False(Shown(Program.control.stageLetters));
		Vector3 egg=Assert.Single(Tagged("Egg")).transform.position;
		// The egg lies outside the square of half-width 2 round the origin.
		Assert.True(Math.Abs(egg.x)>=2 || Math.Abs(egg.z)>=2);
		Assert.Contains("sound eggSpawnSound",output.ToString());
	}
	
	[Fact]
	public void PlayerWalksToAClickOrATouch () {
		Run("click 0 0","wait 4","click 3 -3","wait 3");
		Transform player=Tagged("Player")[0].transform;
		Assert.True(Vector3.Distance(player.position,new Vector3(3,0,-3))<1.2f);
		// Walking toward (3, -3) from near the origin gives a heading of about atan2(3, -3), which
		// is 135 degrees about y.
		Assert.InRange(player.eulerAngles.y,130,140);
		Run("touch 3 3","wait 4");
		Assert.True(Vector3.Distance(player.position,new Vector3(3,0,3))<1.2f);
	}
	
	[Fact]
	public void EggIsCarriedToTheNest () {
		Run("click 0 0","wait 4");
		Transform egg=Tagged("Egg")[0].transform;
		Click(egg.position);
		Run("wait 4");
		Assert.Equal("Hand",egg.parent.gameObject.name);
		Assert.Contains("sound collectEggSound",output.ToString());
		Run("click 0 0","wait 4");
		// The first egg dropped goes into the first nest slot and sits at its centre.
		Assert.Equal("Slot0",egg.parent.gameObject.name);
		Assert.True(Vector3.Distance(egg.localPosition,Vector3.zero)<0.01f);
		Assert.Contains("sound dropEggSound",output.ToString());
	}
	
	[Fact]
	public void ClearedStageStopsTimeThenBringsOneEggMore () {
		Run("click 0 0","wait 4","key a","wait 1.1");
		Assert.True(GameControl.stopTime);
		Assert.True(Shown(Program.control.wellDoneLetters));
		// Matches takes a regular expression, so either of the two burst sounds passes.
		Assert.Matches("sound burstSound[01]",output.ToString());
		Run("wait 8");
		Assert.Equal("02",Program.Stage());
		Assert.Equal(2,Tagged("Egg").Length);
	}
	
	[Fact]
	public void TenEggsBringASnakeAndStageNinetyNineWraps () {
		PlayToStageEleven();
		Assert.Single(Tagged("Egg"));
		AI snake=Assert.Single(Tagged("Snake")).GetComponent<AI>();
		// The snake spawns outside the square of half-width 3.5 round the origin.
		Assert.True(Math.Abs(snake.transform.position.x)>=3.5f || Math.Abs(snake.transform.position.z)>=3.5f);
		Assert.True(snake.dazed>0);
		Assert.Contains("sound snakeSpawnSound",output.ToString());
		for(int stage=11;stage<100;stage++){
			NextStage();
		}
		Assert.Equal("01",Program.Stage());
	}
	
	[Fact]
	public void SnakeHitsUntilThePlayerDies () {
		PlayToStageEleven();
		GameObject player=Tagged("Player")[0];
		WaitUntil(() => GameControl.playerLives<3);
		Assert.Equal("Ouch",player.GetComponent<Animation>().playing);
		Assert.False(Program.control.livesFull[2].activeSelf);
		Assert.True(Program.control.livesEmpty[2].activeSelf);
		Assert.Contains("sound playerHurtSound",output.ToString());
		Assert.True(Tagged("Snake")[0].GetComponent<AI>().dazed>2.9f);
		WaitUntil(() => GameControl.playerLives<1);
		Run("wait 4.1");
		Assert.Equal(0,GameControl.playerLives);
		Assert.Contains("sound playerDeadSound",output.ToString());
		Assert.Equal("Dead",player.GetComponent<Animation>().playing);
		GameObject star=Engine.scene.Find(o => o.name=="DazedStar");
		Assert.Equal(1,star.renderer.material.color.w);
		Vector3 circling=star.transform.position;
		Run("wait 0.5");
		Assert.NotEqual(circling,star.transform.position);
	}
	
	[Fact]
	public void ClockRunsOutToGameOverThenTitle () {
		Run("click 0 0","wait 33");
		Assert.Equal("3",Program.control.timeTextA.text);
		Run("wait 30.5");
		Assert.Contains("sound timeUpSound",output.ToString());
		Assert.True(Shown(Program.control.gameOverLetters));
		Run("wait 5.5");
		Assert.Equal("Title",Program.sceneName);
	}
	
	[Fact]
	public void AdIsShownAtSecondSixty () {
		Run("click 0 0","wait 58.5");
		Assert.DoesNotContain("ad shown",output.ToString());
		Run("wait 1");
		Assert.Contains("ad shown",output.ToString());
		// Played on through stages, the next minute brings one more ad, and only one.
		NextStage();
		Run("wait 45");
		NextStage();
		Run("wait 5");
		// Split gives one more piece than there are matches, so 3 pieces mean exactly two ads.
		Assert.Equal(3,output.ToString().Split("ad shown").Length);
	}
	
	[Fact]
	public void OnlyOneOfTwoEggsInReachIsPickedUp () {
		Run("click 0 0","wait 4");
		NextStage();
		GameObject[] eggs=Tagged("Egg");
		// Putting the second egg on the first places both within reach of one click.
		eggs[1].transform.position=eggs[0].transform.position;
		Click(eggs[0].transform.position);
		Run("wait 4");
		Assert.Single(Array.FindAll(eggs,egg => egg.transform.parent));
	}
	
	[Fact]
	public void SnakeMissesWhenThePlayerStepsAwayDuringTheWindup () {
		PlayToStageEleven();
		GameObject snake=Tagged("Snake")[0];
		WaitUntil(() => snake.GetComponent<Animation>().playing=="Attack");
		// Multiplying by -1 moves the player to the point opposite the snake through the origin.
		Tagged("Player")[0].transform.position=snake.transform.position*-1;
		Run("wait 0.6");
		Assert.Equal(3,GameControl.playerLives);
		Assert.True(snake.GetComponent<AI>().dazed>0);
	}
}

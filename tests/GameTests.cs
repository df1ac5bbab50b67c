using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	readonly Host host = new Host();

	/// <summary>Plays the typed lines and returns what the last frame drew.</summary>
	string Play(params string[] lines) {
		string drawn = "";
		// Each line plays one full frame, so only the last frame's drawing is returned.
		foreach (var line in lines) drawn = host.Frame(line);
		return drawn;
	}

	/// <summary>
	/// The game acts on a click one frame after it is made, so each click line is followed by an
	/// empty one.
	/// </summary>
	string StartLevel(int level) => Play("click Jouer", "", "click Niveau " + level, "");

	/// <summary>Throws a snowball and has it enter a target.</summary>
	string Hit() => Play("mouse 0", "enter snowBall(Clone) cible(Clone)");

	static int Count(string name) => GameObject.scene.Count(g => g.name == name);

	float ThrowerZ => host.thrower.transform.position.z;

	[Fact]
	public void MainMenuShowsTitleAndButtons() {
		Assert.Equal("titre | [Jouer] | [Aide] | [Quitter]", Play(""));
		Assert.StartsWith("[Niveau 1]", Play("click Jouer", ""));
	}

	[Fact]
	public void HelpMovesOnePageAClick() {
		Assert.StartsWith("textAide1 | [Suivant]", Play("click Aide", ""));
		Assert.StartsWith("textAide2 | [Precedent] | [Suivant]", Play("click Suivant", ""));
		Assert.StartsWith("textAide3 | [Precedent]", Play("click Suivant", ""));
		Assert.StartsWith("textAide2", Play("click Precedent", ""));
		Assert.StartsWith("titre", Play("click Retour au menu", ""));
	}

	[Fact]
	public void QuitEndsTheProgram() {
		Play("", "click Quitter");
		// The quit click takes effect only in the next frame.
		Assert.False(Application.quitCalled);
		Play("");
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void LevelChoiceShowsLevelsAndNoRecordBeforeAWin() {
		Assert.Equal("[Niveau 1] | [Niveau 2] | [Retour au menu]", Play("click Jouer", ""));
		Assert.StartsWith("titre", Play("click Retour au menu", ""));
	}

	[Fact]
	public void LevelStartSpawnsTargetsAtTheMarks() {
		Assert.Equal("Cibles : 0 / 3 | Temps restant : 21 s | notAmmoImg | Chargeur : 3 / 3", StartLevel(1));
		var targets = GameObject.scene.Where(g => g.name == "cible(Clone)").Select(g => g.transform.position.z);
		Assert.Equal(new[] { -10f, 0f, 10f }, targets);
		Assert.Equal(0, Count("obstacle1(Clone)"));
	}

	[Fact]
	public void LevelTwoObstaclesAreNotTargets() {
		Assert.StartsWith("Cibles : 0 / 3 |", StartLevel(2));
		Assert.Equal(1, Count("obstacle1(Clone)"));
		Assert.Equal(1, Count("obstacle2(Clone)"));
	}

	[Fact]
	public void ThrowPushesASnowballAlongTheCameraRayUntilTheMagazineIsEmpty() {
		StartLevel(1);
		Assert.EndsWith("Chargeur : 2 / 3", Play("mouse 0"));
		var ball = GameObject.Find("snowBall(Clone)");
		// The pointer is at the centre, so the ray is (-1, 0, 0) and the whole force lies along x.
		Assert.Equal(-5000, ball.rigidbody.force.x, 1);
		Assert.Equal(0, ball.rigidbody.force.z, 1);
		Play("mouse 0", "mouse 0", "mouse 0");
		// The fourth throw finds the magazine empty and makes no ball.
		Assert.Equal(3, Count("snowBall(Clone)"));
	}

	[Fact]
	public void ThrowerMovesOneUnitAFrameWithin50AndIsBackAfterTheLevel() {
		StartLevel(1);
		Play("key LeftArrow");
		Assert.Equal(-1, ThrowerZ, 3);
		// Together with the first frame, 61 frames to the left would reach -61, but the position
		// stops at -50.
		Play(Enumerable.Repeat("key LeftArrow", 60).ToArray());
		Assert.Equal(-50, ThrowerZ, 3);
		// From -50, a hundred frames reach 50; the last ten show that it stops there.
		Play(Enumerable.Repeat("key RightArrow", 110).ToArray());
		Assert.Equal(50, ThrowerZ, 3);
		// Running out of time ends the level and puts the thrower back at 0.
		Play("wait 21");
		Assert.Equal(0, ThrowerZ, 3);
	}

	[Fact]
	public void InGameScreenCountsDownAndBlinksReloadWhenEmpty() {
		StartLevel(1);
		Assert.Contains("Temps restant : 15 s", Play("wait 5"));
		Play("mouse 0", "mouse 0", "mouse 0");
		// At 0.02 s a frame, 40 frames are 0.8 s, long enough to see the reload image both shown
		// and hidden.
		var frames = Enumerable.Range(0, 40).Select(_ => host.Frame("")).ToList();
		Assert.Contains(frames, f => f.EndsWith("Chargeur : 0 / 3 | reloadImg"));
		Assert.Contains(frames, f => f.EndsWith("Chargeur : 0 / 3"));
	}

	[Fact]
	public void SnowballHitCountsAndDestroysTheTarget() {
		StartLevel(1);
		Assert.StartsWith("Cibles : 1 / 3", Hit());
		Assert.Equal(2, Count("cible(Clone)"));
		Assert.Equal(0, Count("snowBall(Clone)"));
		Assert.Equal(1, Count("explose(Clone)"));
		// No snowball is left in the scene, so nothing touches the targets.
		Assert.StartsWith("Cibles : 1 / 3", Play("enter snowBall(Clone) cible(Clone)"));
	}

	[Fact]
	public void OtherObjectsCountNoHitAndSnowballsBurstOnAnything() {
		StartLevel(1);
		Assert.StartsWith("Cibles : 0 / 3", Play("enter cameraSensor cible(Clone)"));
		Assert.Equal(3, Count("cible(Clone)"));
		Play("mouse 0", "enter snowBall(Clone) zoneRecharge");
		Assert.Equal(0, Count("snowBall(Clone)"));
		Assert.Equal(1, Count("explose(Clone)"));
	}

	[Fact]
	public void ReloadZoneShowsAndRefillsOnlyForTheSensorInside() {
		StartLevel(1);
		Play("mouse 0", "mouse 0", "mouse 0");
		Assert.Contains("Chargeur : 0 / 3", Play("mouse 2"));
		// A target inside the zone allows no reload; only the camera sensor does.
		Assert.Contains("notAmmoImg", Play("enter cible(Clone) zoneRecharge", "mouse 2"));
		Assert.Contains("Chargeur : 0 / 3", Play(""));
		Assert.Contains("| ammoImg |", Play("enter cameraSensor zoneRecharge"));
		Assert.EndsWith("Chargeur : 3 / 3", Play("mouse 2"));
		Assert.Contains("notAmmoImg", Play("exit cameraSensor zoneRecharge"));
	}

	[Fact]
	public void WinShowsTimeAndKeepsTheFastestRecord() {
		StartLevel(1);
		Play("wait 5");
		Hit(); Hit();
		// The shown time is the 5 s wait plus a few 0.02 s frames, hence 5.xx.
		Assert.Matches(@"^Gagné \| Nouveau Record ! \| 5\.\d\d s \| \[Rejouer\] \| \[Niveau Suivant\] \| \[Choix Niveau\]$", Hit());
		Assert.Equal(0, Count("cible(Clone)"));
		Play("click Rejouer", "");
		Hit(); Hit();
		// A faster run replaces the record.
		Assert.Matches(@"^Gagné \| Nouveau Record ! \| 0\.\d\d s", Hit());
		Play("click Rejouer", "", "wait 3");
		Hit(); Hit();
		// A slower run shows its time without replacing the record.
		Assert.Matches(@"^Gagné \| Votre temps : \| 3\.\d\d s", Hit());
		Assert.Matches(@"^\[Niveau 1\] \| \[Niveau 2\] \| Record = 0\.\d\d s \|", Play("click Choix Niveau", ""));
	}

	[Fact]
	public void NextLevelGoesToLevelTwoAndThenReplaysIt() {
		StartLevel(1);
		Hit(); Hit(); Hit();
		Play("click Niveau Suivant", "");
		Assert.Equal(1, Count("obstacle1(Clone)"));
		Hit(); Hit(); Hit();
		Play("click Niveau Suivant", "");
		// "Niveau Suivant" from level 2 replays level 2, and the old obstacles are gone.
		Assert.Equal(1, Count("obstacle1(Clone)"));
	}

	[Fact]
	public void TimeOutLosesEvenWithHitsAndClearsTheLevel() {
		StartLevel(1);
		Hit();
		Assert.StartsWith("Cibles : 1 / 3", Play("wait 19"));
		// The 21 s limit is crossed here, so the level is lost even with a hit counted.
		Assert.Equal("Perdu | [Reessayer] | [Retour au choix des niveaux]", Play("wait 2"));
		Assert.Equal(0, Count("cible(Clone)"));
		Assert.StartsWith("Cibles : 0 / 3", Play("click Reessayer", ""));
		Play("wait 21");
		Assert.StartsWith("[Niveau 1]", Play("click Retour au choix des niveaux", ""));
	}
}

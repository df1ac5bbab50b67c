using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	readonly Host host = new Host();

	/// <summary>Plays the typed lines and returns what the last frame drew.</summary>
	string Play(params string[] lines) {
		string drawn = "";
		foreach (var line in lines) drawn = host.Frame(line);
		return drawn;
	}

	[Fact]
	public void MainMenuShowsTitleAndButtons() {
		Assert.Equal("titre | [Jouer] | [Aide] | [Quitter]", Play(""));
		Assert.StartsWith("[Niveau 1]", Play("click Jouer", ""));
	}
}

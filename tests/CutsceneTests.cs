/*
 * Loads the story, sequence and player scenes and checks their timing: captions appear at set
 * waits and cutscenes play one after another by name. Each scene ends back in GamePlayScene except
 * the player scene, which stays where it is.
 */
using System;
using CinemaDirector;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The stories and the CinemaDirector sequences play and return to the game.</summary>
public class CutsceneTests : GameTest
{
	static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>
	/// Returns the name of the first Cutscene found in the Playing state, or null when none plays;
	/// if two play at once, only the first found is named.
	/// </summary>
	static string Playing()
	{
		Cutscene playing = Array.Find(UnityEngine.Object.FindObjectsOfType<Cutscene>(), c => c.State == Cutscene.CutsceneState.Playing);
		return playing == null ? null : playing.name;
	}

	[Fact]
	public void AStoryOfTwoActorsShowsItsCaptionsInOrderOffersSharingAndReturnsToTheGame()
	{
		StartGame();
		// The story number set before loading CutScene selects the story, and after the No answer
		// it must have been reset to 0.
		Controller.cutSceneStoryNumber = 1;
		Do("load CutScene");
		Wait(1f);
		Assert.True(Shown("An eagle takes Wolf's cub away!"));

		Wait(2f);
		Assert.Equal("Claws", Named<Transform>("Cub").parent.name);
		Assert.False(Shown("beyond the mountains"));
		Wait(2.5f);
		Assert.True(Shown("The fairy: the nest is beyond the mountains."));
		Assert.True(Shown("share your winning achievement"));

		Press("NoButtonClicked");
		Wait(1f);
		Assert.True(Logged("Final Badge not Shared"));
		Assert.Equal("GamePlayScene", Scene);
		Assert.Equal(0, Controller.cutSceneStoryNumber);
	}

	[Fact]
	public void ASequenceOfTwoCutscenesPlaysBothInOrderAndReturnsAsTheDirectorsCutsceneDoes()
	{
		StartGame();
		Controller.cutSceneStoryNumber = 14;
		Do("load CutsceneSequence");
		Assert.Equal("CS1a(Clone)", Playing());
		Wait(3f);
		Assert.Equal("CS2a(Clone)", Playing());
		Wait(4f);
		Assert.Equal("GamePlayScene", Scene);

		Do("load DirectorCutScene");
		Assert.Equal("Reunion", Playing());
		Wait(6f);
		Assert.Equal("GamePlayScene", Scene);
	}

	[Fact]
	public void ThePlayersButtonsStepThroughTheCutscenesPlayAndStopThem()
	{
		StartGame();
		Do("load CutscenePlayer");
		Press("Next");
		Press("Play");
		Wait(1f);
		Assert.True(Shown("2/3 CS2a - CS2a"));
		Assert.True(Shown("Playing 1.0s of 4.0s"));

		Press("Stop");
		// Two Prev presses from the second of three land on the third, so stepping back wraps
		// around, as the 3/3 caption shows.
		Press("Prev");
		Press("Prev");
		Assert.True(Shown("Stopped"));
		Assert.True(Shown("3/3 CS3 - CS3"));
		Assert.Equal("CutscenePlayer", Scene);
	}
}

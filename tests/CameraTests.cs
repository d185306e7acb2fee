/*
 * Checks, through GameTest's scripted commands and presses, that the small minimap tracks the
 * player and the full map has as many icons as there are minimap items. It also checks that the
 * first tutorial pauses time and shows only on the first start, and that the camera switches
 * views, glides back after a drag and zooms on a pinch.
 */
using UnityEngine;
using Xunit;

/// <summary>The maps, the first-time tips and the camera.</summary>
public class CameraTests : GameTest
{
	[Fact]
	public void TheMinimapFollowsThePlayerAndTheFullMapPlacesEveryItem()
	{
		StartOffline();
		Do("walk Bonfire");
		Assert.Same(Player.gameObject, Game.smallMiniMap.m_Target);
		Assert.Equal(Player.transform.position.z, Game.smallMiniMap.transform.position.z, 2);

		Press("OnMapPressed");

		int items = Object.FindObjectsOfType<bl_MiniMapItem>().Length;
		// Only the totals are compared: every bl_MiniMapItem in the scene against the bl_IconItem
		// count under the full map, not which item owns which icon.
		Assert.Equal(items, Game.fullMiniMap.GetComponentsInChildren<bl_IconItem>().Length);
		Assert.Equal(198.3f, Game.fullMiniMap.GetComponent<FullScreenMap>().playerIconRect.anchoredPosition.y, 1);
	}

	[Fact]
	public void ATutorialShowsOnceAndPausesTheGame()
	{
		StartGame();
		Press("OnOfflineGamePressed");
		Wait(1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Object.FindObjectOfType<TutorialView>());
		Press("Okay");
		Assert.Equal(1f, Time.timeScale);
		// Restart keeps saved progress, so the second offline start must show no TutorialView once
		// the tip has been dismissed.
		Restart();
		Press("OnOfflineGamePressed");
		Wait(1f);
		Assert.Null(Object.FindObjectOfType<TutorialView>());
	}

	[Fact]
	public void TheCameraSwitchesViewsOrbitsGlidesBackAndZooms()
	{
		StartOffline();
		Transform cam = Camera.main.transform;
		Press("CameraClicked");
		Wait(4f);
		Assert.Equal(new Vector3(0f, 14f, -3f), cam.localPosition);
		Press("CameraClicked");
		Wait(4f);
		Assert.Equal(new Vector3(0f, 3f, -7f), cam.localPosition);

		Do("drag 1 0");
		// Right after the drag the camera is more than a unit off its rest offset; four seconds
		// later it must be back within 0.1 of it.
		Assert.True(Vector3.Distance(cam.localPosition, new Vector3(0f, 3f, -7f)) > 1f);
		Wait(4f);
		Assert.True(Vector3.Distance(cam.localPosition, new Vector3(0f, 3f, -7f)) < 0.1f);
		Do("pinch 200");
		Assert.True(Camera.main.fieldOfView < 60f);
	}
}

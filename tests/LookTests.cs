/*
 * Checks how the cameras size themselves to the screen ratio and how the title scenery moves. The
 * first test switches screen sizes with the host's screen command and opens the configuration each
 * time. It restores 640x1136 in a finally block, so the game it then starts uses that size even if
 * a check fails. The second test seeds randomness and follows backgrounds, petals, an idle
 * animation and random props over timed waits.
 */
using UnityEngine;
using Xunit;

// The screen fit and the moving scenery.
public class LookTests : GameTest
{
	[Fact]
	public void CamerasFollowTheScreenRatioAndTheViewportCoversItsCorners()
	{
		// Widths and heights are read in pairs at 2i and 2i+1. That gives four screens: 640x1136,
		// 1080x2280, 768x1024 and 1200x1920, one for each expected camera size.
		int[] sizes = { 640, 1136, 1080, 2280, 768, 1024, 1200, 1920 };
		float[] mainSizes = { 7.9f, 8.59f, 7.3f, 7.5f };
		float[] uiSizes = { 1.1f, 1.25f, 0.9f, 1.05f };
		try
		{
			for (int i = 0; i < mainSizes.Length; i++)
			{
				Run("screen " + sizes[2 * i] + " " + sizes[2 * i + 1], "send TitleScreenRoot SkipAnimation", "send TitleScreenRoot PressedStart", "wait 1.5");
				Assert.Equal(mainSizes[i], Camera.main.orthographicSize);
				// The UI camera size is the listed value times 1.13, compared to four decimals.
				Assert.Equal(uiSizes[i] * 1.13f, Get<Camera>("UI Root/UICamera").orthographicSize, 4);
				Run("send ConfigurationRoot PressedBack", "wait 0.1");
			}
		}
		finally
		{
			Screen.width = 640;
			Screen.height = 1136;
		}
		StartGame(true);
		// The viewport camera's rect is checked through the text that the host's show command
		// prints.
		Assert.Contains("ViewportCamera (0, 0, 0) size=0.2532 rect=(0.051, 0.69, 0.899, 0.253)", Run("show UI Root/ViewportCamera"));
		Assert.Equal(480f, Host.Find("InGameRoot/TopBar").transform.localPosition.y);
	}

	[Fact]
	public void BackgroundsScrollAndRecyclePropsComeAndGoPetalsFallAndTheIdlersReplay()
	{
		// Seed 2 fixes the random choices, so the first background part is a city sprite and the
		// petal count is 30 to 49.
		Run("seed 2", "send TitleScreenRoot SkipAnimation", "wait 0.1");
		Transform background = Host.Find("Scenery/Background").transform;
		Transform petal = Host.Find("TitleScreenRoot/Petals").transform.GetChild(0);
		Assert.InRange(petal.parent.childCount, 30, 49);
		float petalY = petal.position.y;
		Assert.Equal(19.8f, background.Find("Part0").position.x, 1);
		Assert.StartsWith("city", background.Find("Part0").GetComponent<SpriteRenderer>().sprite.name);
		Run("wait 1");
		Assert.Equal(-2.2f, background.Find("Part1").position.x, 1);
		Assert.True(petal.position.y < petalY);

		UISpriteAnimation idle = Get<UISpriteAnimation>("TitleScreenRoot/HomeScene/wanIdle");
		// At first the idler shows frame 0 with its cup. After 0.8 seconds the animation plays and
		// the cup is hidden.
		Assert.False(idle.isPlaying);
		Assert.Equal("evveryday_wan0", Get<UISprite>("TitleScreenRoot/HomeScene/wanIdle").spriteName);
		Assert.True(Host.Find("TitleScreenRoot/HomeScene/wanCup").activeSelf);
		Run("wait 0.8");
		Assert.True(idle.isPlaying);
		Assert.False(Host.Find("TitleScreenRoot/HomeScene/wanCup").activeSelf);

		Transform props = background.Find("RandomPropLayer");
		Run("wait 5");
		Assert.True(props.childCount > 0);
		Transform prop = props.GetChild(0);
		float x = prop.position.x;
		Run("wait 1");
		// Props scroll left at 2 units per second.
		Assert.Equal(x - 2f, prop.position.x, 1);
		// Part1 has been moved back to the right, past x 10.
		Assert.True(background.Find("Part1").position.x > 10f);
		Run("wait 20");
		// Unity's == reports a destroyed object as null, so the prop was removed after drifting
		// off screen.
		Assert.True(prop == null);
	}
}

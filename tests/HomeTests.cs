/*
 * Checks the Loading and Home scenes. The loading screen is expected to show its pictures and a
 * percentage that never falls and ends at 100% before Main opens. On Home, an unregistered start
 * shows the register panel and every serial is refused. Skip shows the content and setting brings
 * registration back, and the help and test pages open from Home.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

public class HomeTests
{
	[Fact]
	public void LoadingShowsPicturesAndRisingPercentThenOpensMain()
	{
		Open("Loading");
		Image tutorial = Get<Image>("panel_Tutorial"), loading = Get<Image>("panel_Loading");
		Text progress = Get<Text>("txt_Progress");
		string loadingFrames = "", lastPercent = "0%";
		int rises = 0;
		// Runs one frame at a time until the scene changes. Each frame the percentage may not fall
		// below the last one seen, and each rise is counted.
		while (Engine.sceneName == "Loading")
		{
			// The text stays null until the scene first writes it.
			if (progress.text != null)
			{
				int percent = int.Parse(progress.text.TrimEnd('%')), last = int.Parse(lastPercent.TrimEnd('%'));
				Assert.True(percent >= last);
				rises += percent > last ? 1 : 0;
				lastPercent = progress.text;
			}
			// A sprite name is added only when it differs from the last one added, so " loading1
			// loading2" means one change of picture.
			if (loading.sprite != null && !loadingFrames.EndsWith(loading.sprite.name))
				loadingFrames += " " + loading.sprite.name;
			Engine.Frame();
		}
		Assert.Equal("tutorial1", tutorial.sprite.name);
		Assert.Equal(" loading1 loading2", loadingFrames);
		Assert.Equal("100%", lastPercent);
		// More than three rises rules out a jump straight from 0% to 100%.
		Assert.True(rises > 3);
		Assert.Equal("Main", Engine.sceneName);
	}

	[Fact]
	public void UnregisteredStartShowsRegisterPanelAndEverySerialIsRefused()
	{
		Open("Home");
		Assert.True(Obj("panel_Register").activeSelf);
		Assert.False(Obj("panel_Title").activeSelf);
		Assert.False(Obj("obj_Content").activeSelf);

		// Both a malformed serial and an empty one must give the failure text and leave
		// IsRegistered at 0.
		foreach (string serial in new[] { "ab0c-1234", "" })
		{
			Do("type " + serial, "click Home.RegisterationConfirm");
			Assert.True(Obj("panel_Result").activeSelf);
			Assert.False(Obj("panel_Input").activeSelf);
			Assert.Equal("제품등록 실패", Get<Text>("txt_Result").text);
			Assert.Equal(0, PlayerPrefs.GetInt("IsRegistered", 0));

			Do("click Home.OnConfirm");
			Assert.True(Obj("panel_Input").activeSelf);
			Assert.True(Obj("panel_Top").activeSelf);
			Assert.False(Obj("panel_Result").activeSelf);
			Assert.True(Obj("panel_Register").activeSelf);
		}
	}

	[Fact]
	public void SkipOpensContentAndSettingBringsRegistrationBack()
	{
		Open("Home");
		Do("click Home.OnSkip");
		Assert.True(Obj("panel_Title").activeSelf);
		Assert.True(Obj("obj_Content").activeSelf);
		Assert.False(Obj("panel_Register").activeSelf);

		Do("click Home.OnSetting");
		Assert.True(Obj("panel_Register").activeSelf);
		Assert.False(Obj("panel_Title").activeSelf);
		Assert.False(Obj("obj_Content").activeSelf);
	}

	[Fact]
	public void HelpPageAndTestPageOnHome()
	{
		Open("Home");
		// Skip comes first, so the title and content are showing and the help page can be seen to
		// hide them.
		Do("click Home.OnSkip", "click Home.OnHelpPage");
		Assert.True(Obj("panel_HelpPage").activeSelf);
		Assert.False(Obj("panel_Title").activeSelf);
		Assert.False(Obj("obj_Content").activeSelf);

		Do("click Home.OffHelpPage");
		Assert.False(Obj("panel_HelpPage").activeSelf);
		Assert.True(Obj("panel_Title").activeSelf);
		Assert.True(Obj("obj_Content").activeSelf);

		TestPageOpensAfterAFifthOfASecond("click Home.GoTestPage");
	}
}

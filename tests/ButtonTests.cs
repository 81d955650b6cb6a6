/*
 * Checks the buttons on Main through App's command lines. The first test covers the guides around
 * a first play, then the photo taken with its toast and shutter sound. It then checks that the
 * saved photo matches the shown picture byte for byte, that the save and share go out as recorded
 * phone calls, and that closing the photo panel brings up the notice panel. The second test shows
 * that the help page holds back the photo button and that the home button deletes the page
 * captures before the scene switches. Each test opens Main afresh, so persistentDataPath and
 * Engine.calls start empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

public class ButtonTests
{
	[Fact]
	public void GuidesFollowPlayAndThePhotoIsPreviewedSavedAndShared()
	{
		Open("Main");
		Assert.True(Obj("panel_MainGuide").activeSelf);
		Assert.False(Obj("btn_Photo").activeSelf);
		Do("click RecognitionButton.ManualOnClick");
		Assert.False(Obj("panel_MainGuide").activeSelf);
		// The first click hid the main guide and turned manual mode on; this one turns it off
		// again, so Play below turns it on itself and goes through a whole recognition.
		Do("click RecognitionButton.ManualOnClick");
		Play(1);
		Assert.False(Obj("panel_MainGuide").activeSelf);
		Assert.True(Obj("panel_TouchGuide").activeSelf);
		Assert.True(Obj("btn_Photo").activeSelf);
		// The touch guide is expected gone only after confirming, tapping the screen centre and
		// letting 0.1 s pass.
		Do("click TouchInteration.ConfirmBtnOnClick", "touch Began 540 960", "wait 0.1");
		Assert.False(Obj("panel_TouchGuide").activeSelf);

		Do("click MainButton.PhotoBtnOnClick");
		Assert.True(Obj("panel_Photo").activeSelf);
		Assert.Equal("photocapture", Get<Image>("panel_Toast").sprite.name);
		Assert.True(Obj("panel_Toast").activeSelf);
		Assert.False(Obj("PhotoFrame").activeSelf);
		Assert.Equal("shutter", Sound("MainButton"));
		// The capture toast is expected to last under half a second; after it the photo frame
		// shows.
		Do("wait 0.5");
		Assert.False(Obj("panel_Toast").activeSelf);
		Assert.True(Obj("PhotoFrame").activeSelf);
		Texture2D photo = Get<Image>("img_Photo").sprite.texture;
		// The photo has the full size of the stub's 1080×1920 screen.
		Assert.Equal((1080, 1920), (photo.width, photo.height));

		Do("click MainButton.PhotoSaveBtnOnClick");
		// The picture folder lies outside the per-test temp directory and can hold files from
		// earlier runs, so the newest file by write time is taken.
		string saved = Directory.GetFiles("/mnt/sdcard/DCIM/ColoringLoon/").OrderBy(File.GetLastWriteTimeUtc).Last();
		Assert.Equal(photo.EncodeToPNG(), File.ReadAllBytes(saved));
		string uri = "android.net.Uri.parse(file:///sdcard/DCIM/ColoringLoon//" + Path.GetFileName(saved) + ")";
		Assert.Contains($"phone: com.unity3d.player.UnityPlayer.currentActivity.sendBroadcast(new android.content.Intent(android.intent.action.MEDIA_SCANNER_SCAN_FILE, {uri}))", Engine.calls);
		Assert.Equal("photosaved", Get<Image>("panel_Toast").sprite.name);
		Assert.True(Obj("panel_Toast").activeSelf);
		// The saved toast must still show at 2.9 s and be gone by 3.1 s.
		Do("wait 2.9");
		Assert.True(Obj("panel_Toast").activeSelf);
		Do("wait 0.2");
		Assert.False(Obj("panel_Toast").activeSelf);

		// Cleared so that the share call can be checked as the very last recorded one.
		Engine.calls.Clear();
		Do("click MainButton.PhotoShareBtnOnClick");
		Assert.Contains($"phone: new android.content.Intent().putExtra(android.content.Intent.EXTRA_STREAM, {uri})", Engine.calls);
		Assert.Contains("phone: new android.content.Intent().setType(image/png)", Engine.calls);
		Assert.Equal("phone: com.unity3d.player.UnityPlayer.currentActivity.startActivity(new android.content.Intent())", Engine.calls.Last());

		Do("click MainButton.PhotoCloseBtnOnClick");
		Assert.False(Obj("panel_Photo").activeSelf);
		Assert.True(Obj("NotiPanel").activeSelf);
		Do("click MainButton.NotiPopUp_Off");
		Assert.False(Obj("NotiPanel").activeSelf);
	}

	[Fact]
	public void HelpHoldsThePhotoButtonAndHomeDeletesTheCaptures()
	{
		Open("Main");
		Do("click Help_HomeButton.OnHelpPage");
		Assert.True(Obj("panel_HelpPage").activeSelf);
		// Playing with help open must not reveal the photo button; it appears only once help is
		// closed.
		Play(1);
		Assert.False(Obj("btn_Photo").activeSelf);
		Do("click Help_HomeButton.OffHelpPage");
		Assert.False(Obj("panel_HelpPage").activeSelf);
		Assert.True(Obj("btn_Photo").activeSelf);

		TestPageOpensAfterAFifthOfASecond("click Help_HomeButton.GoTestPage");

		// Play(1) captured page 1, which is saved under this name.
		string capture = Path.Combine(Application.persistentDataPath, "Airplane.png");
		Assert.True(File.Exists(capture));
		Do("click Help_HomeButton.GoHome");
		Assert.False(File.Exists(capture));
		// The scene is still Main 0.1 s after the click and Home by 0.3 s.
		Do("wait 0.1");
		Assert.Equal("Main", Engine.sceneName);
		Do("wait 0.2");
		Assert.Equal("Home", Engine.sceneName);
	}
}

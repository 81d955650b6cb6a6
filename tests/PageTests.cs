/*
 * Checks choosing and recognising pages on Main. Manual mode shows its panels and the chosen
 * page's guide. The capture of the recognition area is saved as the page's PNG and worn by its
 * model. Each character enters with narration, idles and stops when another page is chosen, and
 * particles follow entering and the fire engine's wait. A contentID picks Scenes.Pages[contentID −
 * 1], and the capture falls between 0.9 and 1.1 s after recognising.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

public class PageTests
{
	[Fact]
	public void ManualChoiceShowsItsPanelsAndTheChosenPagesGuide()
	{
		Open("Main");
		RecognitionButton recognition = Get<RecognitionButton>("RecognitionButton");
		Do("click RecognitionButton.ManualOnClick");
		// The manual button shows manual2 while manual mode is on and manual1 once it is off.
		Assert.Equal("manual2", Get<Image>("btn_Manual").sprite.name);
		Assert.True(Obj("panel_TargetSelect").activeSelf);
		Assert.True(Obj("ContentLists").activeSelf);
		Assert.True(Obj("btn_Recognize").activeSelf);

		Do("click RecognitionButton.TargetSelectOnClick 3");
		Assert.True(Obj("panel_Recognition").activeSelf);
		Assert.False(Obj("panel_TargetSelect").activeSelf);
		Assert.Equal("guide_Baekje", Get<Image>("panel_RecognitionGuide").sprite.name);
		Do("click RecognitionButton.RecognizeOnClick");
		Assert.True(recognition.recognizeOnClick);

		// Turning manual mode off must clear recognizeOnClick and hide all four manual panels at
		// once.
		Do("click RecognitionButton.ManualOnClick");
		Assert.Equal("manual1", Get<Image>("btn_Manual").sprite.name);
		Assert.False(recognition.recognizeOnClick);
		Assert.False(Obj("panel_TargetSelect").activeSelf);
		Assert.False(Obj("ContentLists").activeSelf);
		Assert.False(Obj("btn_Recognize").activeSelf);
		Assert.False(Obj("panel_Recognition").activeSelf);
	}

	[Fact]
	public void CaptureSavesTheRecognitionAreaAndThePageWearsIt()
	{
		Open("Main");
		string picture = Picture();
		Do("page " + picture, "click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick 2",
			"click RecognitionButton.RecognizeOnClick", "wait 0.9");
		// At 0.9 s the recognition panel is still up and the model is hidden; the 0.2 s wait below
		// crosses the capture.
		Assert.True(Obj("panel_Recognition").activeSelf);
		Assert.False(Get<Renderer>("Ant").enabled);

		Do("wait 0.2");
		Assert.False(Obj("panel_Recognition").activeSelf);
		string saved = Path.Combine(Application.persistentDataPath, "Ant.png");
		BigGustave.Png capture = BigGustave.Png.Open(File.ReadAllBytes(saved)), source = BigGustave.Png.Open(File.ReadAllBytes(picture));
		// The corners span x 140..940 and y 460..1460 from the bottom of the 1080×1920 screen.
		Assert.Equal((800, 1000), (capture.Width, capture.Height));
		// The screen is ten times the 108×192 picture. For capture pixel (0, 0), screen x 140
		// gives picture x 14. Screen y from the bottom is 460 + 999 − 0 = 1459, giving row 145
		// from the bottom, which is row 191 − 145 = 46 from the top: source pixel (14, 46).
		foreach ((int x, int y) in new[] { (0, 0), (799, 999), (333, 500) })
			Assert.Equal(source.GetPixel((140 + x) / 10, 191 - (460 + 999 - y) / 10), capture.GetPixel(x, y));

		Texture2D worn = (Texture2D)Get<Renderer>("Ant").material.mainTexture;
		// The model's texture must encode to exactly the bytes written to Ant.png.
		Assert.Equal(File.ReadAllBytes(saved), worn.EncodeToPNG());
		Assert.True(Get<Renderer>("Ant").enabled);
		Assert.True(Get<Collider>("Ant").enabled);
		Assert.Equal("enter", Playing("Ant"));
		// A finished recognition turns manual mode off.
		Assert.False(Get<RecognitionButton>("RecognitionButton").manualOnClick);
		Assert.Equal("manual1", Get<Image>("btn_Manual").sprite.name);

		// Reopening the recognition panel for the same page hides it again.
		Do("click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick 2");
		Assert.False(Get<Renderer>("Ant").enabled);
		Assert.False(Get<Collider>("Ant").enabled);
		// bStart[1] is the flag checked for page 2 (Ant) here; it must be cleared when the page is
		// hidden.
		Assert.False(Get<CheckStartContent>("CheckStartContent").bStart[1]);

		// So does choosing another page.
		Do("click RecognitionButton.RecognizeOnClick", "wait 1.1");
		Assert.True(Get<Renderer>("Ant").enabled);
		Do("click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick 5");
		Assert.False(Get<Renderer>("Ant").enabled);
		Assert.Equal("", Playing("Ant"));
		Assert.False(Get<CheckStartContent>("CheckStartContent").bStart[1]);
	}

	[Fact]
	public void EveryCharacterEntersWithNarrationThenIdlesUntilPlayEnds()
	{
		Open("Main");
		for (int i = 0; i < Scenes.Pages.Length; i++)
		{
			string page = Scenes.Pages[i];
			Play(i + 1);
			// Each page enters with narration clip _0 and a looping background sound.
			Assert.Equal(("enter", page + "_0"), (Playing(page), Sound(page)));
			Assert.Equal(page + "_background", Sound("Page_" + page));
			Assert.True(Get<AudioSource>("Page_" + page).loop);

			Do("wait 2.5");
			Assert.Equal(("wait", page + "_1"), (Playing(page), Sound(page)));
			Do("wait 2");
			// At 4.5 s only Fireengine moves on to wait01 with clip _2; the others stay on wait
			// with _1. By 6.5 s all are back on wait.
			Assert.Equal(page == "Fireengine" ? ("wait01", page + "_2") : ("wait", page + "_1"), (Playing(page), Sound(page)));
			Do("wait 2");
			Assert.Equal(("wait", page + "_1"), (Playing(page), Sound(page)));
			Assert.Equal(page + "_background", Sound("Page_" + page));

			// The next page is chosen, wrapping to page 1 after the last. Choosing it must stop
			// the animation, the narration and the background.
			Do("click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick " + (i + 2 > Scenes.Pages.Length ? 1 : i + 2));
			Assert.Equal(("", "", ""), (Playing(page), Sound(page), Sound("Page_" + page)));
		}
	}

	[Fact]
	public void EntranceParticlesShowDuringEnterAndWaterDuringFireenginesWait()
	{
		Open("Main");
		ParticleSystem sparkle = Get<ParticleSystem>("Sparkle"), water = Get<ParticleSystem>("Water");
		Assert.False(sparkle.isPlaying || water.isPlaying);

		// Page 10 is Fireengine; entering plays the sparkle, the stars and their sound, but no
		// water.
		Play(10);
		Assert.True(sparkle.isPlaying && Get<Renderer>("Sparkle").enabled && Get<Renderer>("Stars").enabled);
		Assert.Equal("enter_sparkle", Sound("EnterParticle"));
		Assert.False(water.isPlaying || Get<Renderer>("Water").enabled);

		Do("wait 2.5");
		Assert.Equal("wait", Playing("Fireengine"));
		Assert.False(sparkle.isPlaying || Get<Renderer>("Sparkle").enabled);
		Assert.Equal("", Sound("EnterParticle"));
		Assert.True(water.isPlaying && Get<Renderer>("Water").enabled);

		Do("wait 2");
		Assert.Equal("wait01", Playing("Fireengine"));
		Assert.False(water.isPlaying || Get<Renderer>("Water").enabled);

		// Another play restarts the sparkle; 4 s later neither particle system plays.
		Do("click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick 1", "click RecognitionButton.RecognizeOnClick", "wait 1.1");
		Assert.True(sparkle.isPlaying);
		Do("wait 4");
		Assert.False(water.isPlaying || sparkle.isPlaying);
	}
}

/*
 * Checks touches on Main after a play. Taps inside the allowed band show the next narration
 * picture and sound at the tapped point. Taps at the edges or under the guide or help page do
 * nothing. One finger turns the content and two fingers scale it within bounds until another page
 * is chosen, and a no-touch rectangle rejects only points strictly inside it. Narration gives the
 * narration particle's picture name and sound, or "" when it is not playing with its Rain renderer
 * on. The last tap test moves resource files aside and restores them in finally, so a failure
 * leaves Resources whole.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static App;

public class TouchTests
{
	static string Narration()
	{
		TouchTextParticle particle = Get<TouchTextParticle>("TouchTextParticle");
		return particle.isPlay && Get<Renderer>("Rain").enabled ? particle.particleMaterial.mainTexture.name + "/" + Sound("TouchTextParticle") : "";
	}

	[Fact]
	public void TapsInTheMiddleShowTheNarrationsInTurnAtTheTappedPoint()
	{
		Open("Main");
		Play(1);
		Do("click TouchInteration.ConfirmBtnOnClick", "touch Began 300 700");
		Assert.Equal("1/1", Narration());
		Assert.True(Get<ParticleSystem>("Rain").isPlaying && Get<ParticleSystem>("Spark").isPlaying);
		Assert.Equal("twinkle", Sound("TouchNarration"));
		Vector3 at = Get<TouchTextParticle>("TouchTextParticle").transform.position;
		// The narration appears at the tapped screen x and y, with z fixed at 5.
		Assert.Equal((300f, 700f, 5f), (at.x, at.y, at.z));

		Do("touch Ended 300 700", "touch Began 540 1000");
		Assert.Equal("2/2", Narration());
		// The third tap wraps back to the first, so two narrations take turns for page 1.
		Do("touch Ended 540 1000", "touch Began 540 1000");
		Assert.Equal("1/1", Narration());

		// Choosing another page must stop the narration and the rain.
		Do("click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick 2");
		Assert.Equal("", Narration());
		Assert.False(Get<ParticleSystem>("Rain").isPlaying);

		// With fewer clips than pictures the clips take turns; with no pictures the clips still play.
		string pictures = Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "Narration", "Ant");
		string clip = Path.Combine(AppContext.BaseDirectory, "Resources", "sound", "Narration", "Ant", "2.wav");
		// With 2.wav moved aside Ant keeps fewer clips than pictures, so the second tap shows
		// picture 2 with clip 1.
		File.Move(clip, clip + "~");
		try
		{
			Play(2);
			// Began, Ended, Began makes two taps; the second gives the second narration.
			Do("touch Began 540 1000", "touch Ended 540 1000", "touch Began 540 1000");
			Assert.Equal("2/1", Narration());
			Directory.Move(pictures, pictures + "~");
			Play(2);
			Do("touch Began 540 1000");
			// With the picture folder moved aside, the tap still plays clip 1 and starts the rain.
			Assert.Equal("1", Sound("TouchTextParticle"));
			Assert.True(Get<ParticleSystem>("Rain").isPlaying);
		}
		finally
		{
			File.Move(clip + "~", clip);
			if (Directory.Exists(pictures + "~"))
				Directory.Move(pictures + "~", pictures);
		}
	}

	[Fact]
	public void TapsAtTheEdgesOrUnderAGuideOrHelpDoNothing()
	{
		Open("Main");
		Play(1);
		// Before the drag-pinch guide is confirmed, taps must show nothing.
		Do("touch Began 540 960", "touch Ended 540 960");
		Assert.True(Obj("panel_DragPinchGuide").activeSelf);
		Assert.Equal("", Narration());

		Do("click TouchInteration.ConfirmBtnOnClick", "click Help_HomeButton.OnHelpPage", "touch Began 540 960", "touch Ended 540 960");
		Assert.Equal("", Narration());

		Do("click Help_HomeButton.OffHelpPage");
		// 192 is a tenth of the stub's 1920-pixel height and 1728 is 1920 − 192. Taps at or beyond
		// either are refused, and 193 is accepted.
		foreach (float y in new[] { 100f, 192f, 1728f, 1800f })
			Do($"touch Began 540 {y}", $"touch Ended 540 {y}");
		Assert.Equal("", Narration());
		Do("touch Began 540 193");
		Assert.Equal("1/1", Narration());
	}

	[Fact]
	public void DragTurnsAndPinchScalesWithinBoundsUntilPlayEnds()
	{
		Open("Main");
		Transform content = Obj("Contents").transform;
		TouchReject reject = Get<TouchReject>("TouchReject");
		Play(1);
		Assert.True(Obj("panel_DragPinchGuide").activeSelf);
		Do("click TouchInteration.ConfirmBtnOnClick");
		Assert.False(Obj("panel_DragPinchGuide").activeSelf);

		Do("touch Began 500 900", "touch Moved 510 900");
		// While a finger is down touchInterection is false; it turns true once the finger lifts.
		Assert.False(reject.touchInterection);
		Quaternion turned = content.localRotation;
		// sin(−3.5°) ≈ −0.0610 is the y part of a −7° turn about the up axis, here from a 10-pixel
		// drag.
		Assert.Equal(-0.0610f, turned.y, 3);   // -7 degrees around up
		Do("touch Ended 510 900");
		Assert.True(reject.touchInterection);

		Do("touch Began 400 900 Began 600 900", "touch Moved 390 900 Moved 610 900");
		// Spreading the fingers from 200 to 220 pixels apart is expected to scale the content to
		// 1.03.
		Assert.Equal(1.03f, content.localScale.x, 4);
		for (int i = 0; i < 20; i++)
			Do($"touch Moved {380 - i} 900 Moved {620 + i} 900");
		// After 20 more moves the fingers are 639 − 361 = 278 pixels apart, and the scale must
		// have stopped within 1.5–1.53.
		float largest = content.localScale.x;
		Assert.InRange(largest, 1.5f, 1.53f);
		for (int i = 0; i < 40; i++)
			Do($"touch Moved {360 + i} 900 Moved {640 - i} 900");
		// The 40 closing moves end 601 − 399 = 202 pixels apart, and the scale must stay within
		// 0.67–0.7.
		Assert.InRange(content.localScale.x, 0.67f, 0.7f);
		Do("touch Ended 400 900 Ended 600 900");
		Assert.True(reject.touchInterection);

		Do("click RecognitionButton.ManualOnClick", "click RecognitionButton.TargetSelectOnClick 2", "wait 0.1");
		// Choosing another page resets both rotation and scale within 0.1 s.
		Assert.Equal(Quaternion.identity, content.localRotation);
		Assert.Equal(Vector3.one, content.localScale);
		Do("click RecognitionButton.RecognizeOnClick", "wait 1.1");
		// Once confirmed, the drag-pinch guide does not come back on later plays.
		Assert.False(Obj("panel_DragPinchGuide").activeSelf);
	}

	[Fact]
	public void PointsStrictlyInsideANoTouchAreaAreRejected()
	{
		Open("Main");
		TouchReject reject = Get<TouchReject>("TouchReject");
		// The rectangle spans x 100–400 and y 200–600. (101, 599) is inside and rejected. (100,
		// 300) on the left edge, (250, 600) on the top edge and (50, 300) outside are all let
		// through.
		reject.noneTouchRects.Add(new Rect(100, 200, 300, 400));
		Assert.True(reject.TouchRejectCheckFromTouchPosition(new Vector2(101, 599)));
		Assert.False(reject.TouchRejectCheckFromTouchPosition(new Vector2(100, 300)));
		Assert.False(reject.TouchRejectCheckFromTouchPosition(new Vector2(250, 600)));
		Assert.False(reject.TouchRejectCheckFromTouchPosition(new Vector2(50, 300)));
	}
}

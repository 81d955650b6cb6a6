using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as a user would, through its command lines.</summary>
static class App
{
	static App() { Scenes.Register(); }

	/// <summary>Opens the scene with an empty persistentDataPath and nothing recorded yet; "Main"
	/// is opened as the app does, through "Loading".</summary>
	public static void Open(string scene)
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory("coloring-test").FullName;
		Engine.calls.Clear();
		SceneManager.LoadScene(scene == "Main" ? "Loading" : scene);
		do
			Engine.Frame();
		while (Engine.sceneName != scene);
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Shell.Run(line, TextWriter.Null);
	}

	/// <summary>The test page's address goes to the browser 0.2 s after the click, not before.</summary>
	public static void TestPageOpensAfterAFifthOfASecond(string click)
	{
		Do(click, "wait 0.1");
		Assert.Empty(Engine.calls);
		Do("wait 0.1");
		Assert.Equal(new[] { "browser: open http://coloring-app.example/test/eduar/coloring/testpage.html" }, Engine.calls);
	}

	public static GameObject Obj(string name) { return Engine.sceneObjects.First(o => o.name == name); }

	public static T Get<T>(string name) where T : class { return Obj(name).GetComponent<T>(); }

	/// <summary>A camera picture, 108×192, whose pixel (x, y) from the top left is (2x, y, 128).</summary>
	public static string Picture()
	{
		BigGustave.PngBuilder png = BigGustave.PngBuilder.Create(108, 192, false);
		for (int y = 0; y < 192; y++)
			for (int x = 0; x < 108; x++)
				png.SetPixel((byte)(2 * x), (byte)y, 128, x, y);
		string file = Path.Combine(Application.persistentDataPath, "picture.png");
		File.WriteAllBytes(file, png.Save());
		return file;
	}

	/// <summary>Chooses page contentID by hand and recognises it, then waits for the capture.</summary>
	public static void Play(int contentID)
	{
		if (!Engine.Find<RecognitionButton>().manualOnClick)
			Do("click RecognitionButton.ManualOnClick");
		Do("page " + Picture(), "click RecognitionButton.TargetSelectOnClick " + contentID,
			"click RecognitionButton.RecognizeOnClick", "wait 1.1");
	}

	public static string Playing(string model)
	{
		return string.Join(",", Get<Animation>(model).Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name));
	}

	public static string Sound(string name)
	{
		AudioSource source = Get<AudioSource>(name);
		return source.isPlaying ? source.clip.name : "";
	}
}

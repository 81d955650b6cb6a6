// Starts the app: registers the scenes, opens "Loading" (which opens "Main"), and carries out the
// commands read from standard input until its end.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "coloring-ar")).FullName;
			Scenes.Register();
			SceneManager.LoadScene("Loading");
			Engine.Frame();
			string line;
			while ((line = Console.ReadLine()) != null)
				Shell.Run(line, Console.Out);
		}
	}
}

// The host's part: the phone camera's picture, button clicks, typed text, touches and time, one
// line at a time, and what the screen and the speaker show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Shell
	{
		/// <summary>Carries out one command line; a click or a touch is followed by one frame.</summary>
		public static void Run(string line, TextWriter output)
		{
			// Runs of spaces make no empty words, and a blank or all-space line does nothing.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			// rest is everything after the command word, with its inner spaces kept. "type  hello
			// world" gives "hello world", and a "page" path may hold spaces.
			string rest = line.Trim().Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "page":
					// The picture is named after the file's name, and Camera.Render draws it from
					// Engine.cameraPicture from then on.
					Texture2D picture = new Texture2D(1, 1) { name = Path.GetFileName(rest) };
					picture.LoadImage(File.ReadAllBytes(rest));
					Engine.cameraPicture = picture;
					break;
				case "click":
					// "click MainButton.Open 3" calls the public method with the boxed int 3. A
					// missing target word throws IndexOutOfRangeException, and a word that is not
					// an integer throws FormatException.
					Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
					Engine.Frame();
					break;
				case "type":
					Engine.Find<InputField>().text = rest;
					break;
				case "touch":
					// Words are read in triples of phase, x and y, and a leftover one or two words
					// are ignored. "touch began 10 20 moved 15 20" makes two touches, and a
					// touch's finger number is the position of its triple.
					Engine.Touches(Enumerable.Range(0, (words.Length - 1) / 3).Select(i => new Touch
					{
						phase = Enum.Parse<TouchPhase>(words[1 + 3 * i], true),
						position = new Vector2(Number(words[2 + 3 * i]), Number(words[3 + 3 * i])),
					}).ToArray());
					Engine.Frame();
					break;
				case "wait":
					// Seconds become frames by rounding, so a wait shorter than half a frame runs
					// none.
					for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0; frames--)
						Engine.Frame();
					break;
				case "show":
					output.Write(Show());
					break;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
			}
		}

		/// <summary>What a UI button does: the public method of the scene's component of that class.</summary>
		static void Click(string target, object[] args)
		{
			string[] parts = target.Split('.');
			// The component chosen is the first in scene order whose class's simple name matches.
			// If none matches, First throws InvalidOperationException. If the method name is
			// missing or unknown, the next line fails.
			Component component = Engine.sceneObjects.SelectMany(o => o.GetComponents<Component>()).First(c => c.GetType().Name == parts[0]);
			try
			{
				component.GetType().GetMethod(parts[1]).Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				// This rethrows the method's own exception with its stack trace, instead of
				// reflection's wrapper.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same under any locale.
		/// </summary>
		static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		/// <summary>The active objects, indented under their parents, with what they show and play.</summary>
		public static string Show()
		{
			StringBuilder text = new StringBuilder($"[{Engine.sceneName}]\n");
			foreach (GameObject root in Engine.sceneObjects.Where(o => o.transform.parent == null))
				Show(root, 0, text);
			return text.ToString();
		}

		static void Show(GameObject obj, int depth, StringBuilder text)
		{
			// An inactive object hides itself and everything under it, whatever the children's own
			// flags.
			if (!obj.activeSelf)
				return;
			text.Append(' ', depth * 2).Append(obj.name);
			foreach (Component c in obj.GetComponents<Component>())
				text.Append(Describe(c));
			text.Append('\n');
			// Children are found by scanning every scene object, so they print in creation order.
			foreach (GameObject child in Engine.sceneObjects.Where(o => o.transform.parent == obj.transform))
				Show(child, depth + 1, text);
		}

		static string Describe(Component component)
		{
			switch (component)
			{
				case Transform t:
					// A transform prints only a rotation or scale that differs from the default.
					return (t.localRotation.Equals(Quaternion.identity) ? "" : $" rotation={t.localRotation}")
						+ (t.localScale.Equals(Vector3.one) ? "" : $" scale={t.localScale}");
				case Image image:
					Sprite sprite = image.sprite;
					return " image=" + (sprite == null ? "none" : string.IsNullOrEmpty(sprite.name) ? $"{sprite.texture.width}x{sprite.texture.height}" : sprite.name);
				case Text t:
					return $" text=\"{t.text}\"";
				case InputField field:
					return $" input=\"{field.text}\"";
				case Renderer r:
					Texture texture = r.material.mainTexture;
					// An empty texture name would leave a double space, which Replace collapses.
					return r.enabled ? " shown" + (texture == null ? "" : $" texture {texture.name} {texture.width}x{texture.height}".Replace("  ", " ")) : " hidden";
				case Animation a:
					string playing = string.Join(",", a.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name));
					return playing.Length > 0 ? " animation=" + playing : "";
				case AudioSource s:
					// A sound is listed only while it plays, with "(loop)" when looping.
					return s.isPlaying ? $" sound={s.clip.name}" + (s.loop ? "(loop)" : "") : "";
				case ParticleSystem p:
					return p.isPlaying ? " particles" : "";
				default:
					return "";
			}
		}
	}
}

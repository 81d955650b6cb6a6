// The scenes "Loading", "Main" and "Home", composed in code as the Unity scene files would hold
// them. Sprites, clips and animation clips are placeholders made here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Each builder runs from Engine.SwitchScene after the previous scene's objects are cleared.
	/// Every GameObject constructed here adds itself to Engine.objects, so it belongs to the scene
	/// being built.
	/// </summary>
	public static class Scenes
	{
		/// <summary>The pages in the order of their contentID (1 to 28): the character classes, alphabetically.</summary>
		public static readonly string[] Pages =
		{
			"Airplane", "Ant", "Baekje", "Beetle", "Body", "Crab", "Dino01", "Dino02", "Dokdo", "Fireengine",
			"Globe", "Gubuksun", "Hermitcrab", "Jellyfish", "Koguryo", "Ladybug", "Leesunsin", "Lobster", "Mantis", "Octopus",
			"Police", "Schoolbus", "Sinla", "Spider", "Squid", "Stagbeetle", "Taegk", "Yugwansun",
		};

		/// <summary>
		/// Register must run before the first SceneManager.LoadScene. Engine keeps the builders in
		/// a dictionary by name, so registering a name again replaces its builder, and switching to
		/// a name never registered throws KeyNotFoundException.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene("Loading", BuildLoading);
			Engine.RegisterScene("Main", BuildMain);
			Engine.RegisterScene("Home", BuildHome);
		}

		static void BuildLoading()
		{
			GameObject root = Make("Loading");
			// AddComponent sends Awake at once, before the fields below are assigned. Awake
			// therefore sees them null, and only Start, run on the next frame, sees them set.
			Loading loading = root.AddComponent<Loading>();
			loading.panel_Tutorial = UI("panel_Tutorial", root).gameObject;
			loading.panel_Loading = UI("panel_Loading", root).gameObject;
			loading.txt_Progress = Make("txt_Progress", root).AddComponent<Text>();
			// Sprite numbering starts at 1, so this gives "tutorial1" and "tutorial2", and the
			// next line gives "loading1" to "loading9".
			loading.sprs_Tutorial = Sprites("tutorial", 2);
			loading.sprs_Loading = Sprites("loading", 9);
		}

		static void BuildHome()
		{
			GameObject root = Make("Home");
			Home home = root.AddComponent<Home>();
			Sound(root, "click", 0.2f);
			home.panel_Title = Make("panel_Title", root);
			home.obj_Content = Make("obj_Content", root);
			home.panel_HelpPage = Make("panel_HelpPage", root, false);
			home.panel_Register = Make("panel_Register", root, false);
			// panel_Top, panel_Input and panel_Result sit under panel_Register, which starts
			// inactive. activeInHierarchy checks every parent, so they stay hidden until
			// panel_Register is turned on, even though panel_Top and panel_Input have their own
			// flag on.
			home.panel_Top = Make("panel_Top", home.panel_Register);
			home.panel_Input = Make("panel_Input", home.panel_Register);
			// Shell's "type" command fills the first InputField Engine.Find meets, and this is the
			// only one Home builds.
			Make("InputField", home.panel_Input).AddComponent<InputField>();
			home.panel_Result = Make("panel_Result", home.panel_Register, false);
			Make("txt_Result", home.panel_Result).AddComponent<Text>();
		}

		static void BuildMain()
		{
			GameObject arCamera = Make("ARCamera");
			// Camera.main looks for an active object tagged "MainCamera" that has an enabled
			// Camera, so this tag is what makes the AR camera the main one.
			arCamera.tag = "MainCamera";
			Camera camera = arCamera.AddComponent<Camera>();
			CheckStartContent checkStart = Make("CheckStartContent").AddComponent<CheckStartContent>();
			// One flag per page: 28 entries, the same count as chMaterials and models below.
			checkStart.bStart = new bool[Pages.Length];

			GameObject ui = Make("UI");
			// Sound adds the AudioSource first and returns it, and .gameObject leads back to the
			// object, so each button object carries its click sound ahead of its script.
			RecognitionButton recognition = Sound(Make("RecognitionButton"), "click", 0.2f).gameObject.AddComponent<RecognitionButton>();
			MainButton main = Sound(Make("MainButton"), "click", 0.2f).gameObject.AddComponent<MainButton>();
			Help_HomeButton help = Sound(Make("Help_HomeButton"), "click", 0.2f).gameObject.AddComponent<Help_HomeButton>();

			recognition.sprites_ManualButton = Sprites("manual", 2);
			// The guide sprites follow the order of Pages, so the guide for contentID n sits at
			// index n - 1. For example, "guide_Airplane" is at 0.
			recognition.sprites_RecoGuide = Pages.Select(p => Sprite("guide_" + p)).ToArray();
			// The manual button starts with the first manual sprite, "manual1".
			recognition.btn_manual = UI("btn_Manual", ui, recognition.sprites_ManualButton[0]).gameObject;
			recognition.panel_TargetSelect = Make("panel_TargetSelect", ui, false);
			// ContentLists is off under a panel that is also off, so turning on panel_TargetSelect
			// alone still leaves the list hidden.
			recognition.ContentLists = Make("ContentLists", recognition.panel_TargetSelect, false);
			recognition.panel_Recognition = Make("panel_Recognition", ui, false);
			recognition.panel_RecognitionGuide = UI("panel_RecognitionGuide", recognition.panel_Recognition).gameObject;
			// World units are screen pixels here. The four corners therefore frame an 800 x 1000
			// pixel area, from (140, 460) to (940, 1460).
			recognition.Recognition_LeftTop = Corner("Recognition_LeftTop", recognition.panel_Recognition, 140, 1460);
			recognition.Recognition_RightTop = Corner("Recognition_RightTop", recognition.panel_Recognition, 940, 1460);
			recognition.Recognition_LeftBottom = Corner("Recognition_LeftBottom", recognition.panel_Recognition, 140, 460);
			recognition.Recognition_RightBottom = Corner("Recognition_RightBottom", recognition.panel_Recognition, 940, 460);
			recognition.btn_recognize = Make("btn_Recognize", ui, false);

			main.NotiPanel = Make("NotiPanel", ui);
			main.panel_MainGuide = Make("panel_MainGuide", ui);
			// MainButton, RecognitionButton and TouchTextParticle all hold this same
			// panel_TargetSelect object, so a change made through one is seen by the others.
			main.panel_TargetSelect = recognition.panel_TargetSelect;
			main.panel_TouchGuide = Make("panel_TouchGuide", ui, false);
			main.btn_Photo = Make("btn_Photo", ui, false);
			main.panel_Photo = Make("panel_Photo", ui, false);
			// img_Photo lies two levels under panel_Photo, inside PhotoFrame, so it shows only
			// once panel_Photo is active.
			main.img_Photo = UI("img_Photo", Make("PhotoFrame", main.panel_Photo));
			main.panel_Toast = UI("panel_Toast", ui, null, false).gameObject;
			// Clip lengths become sample counts at 8000 Hz. The shutter's 0.3 s gives 2400
			// samples.
			main.shutterSound = Clip("shutter", 0.3f);
			main.clickSound = Clip("click", 0.2f);
			main.photoCamera = camera;
			main.help_HomeButton = help;
			main.recognitionButton = recognition;
			help.panel_HelpPage = Make("panel_HelpPage", ui, false);
			// No UI script built here holds the drag/pinch guide. Only TouchInteration and
			// TouchTextParticle receive it.
			GameObject dragPinchGuide = Make("panel_DragPinchGuide", ui, false);

			GameObject contents = Make("Contents");
			TouchInteration touchInteration = Sound(contents, "click", 0.2f).gameObject.AddComponent<TouchInteration>();
			touchInteration.mainButton = main;
			touchInteration.panel_DragPinchGuide = dragPinchGuide;
			GameObject[] models = new GameObject[Pages.Length];
			main.chMaterials = new ChangeMaterial[Pages.Length];
			// Page i gets contentID i + 1, so "Airplane" is 1 and "Yugwansun" is 28. The same i
			// indexes models and chMaterials.
			for (int i = 0; i < Pages.Length; i++)
			{
				string page = Pages[i];
				GameObject pageObject = Make("Page_" + page, contents);
				// Each page object carries its own 5 s background clip (40000 samples) on an
				// AudioSource.
				Sound(pageObject, page + "_background", 5f);
				GameObject model = models[i] = Make(page, pageObject);
				// The model's tag is its page name, such as "Crab". This stub accepts any tag.
				model.tag = page;
				model.AddComponent<Renderer>();
				model.AddComponent<Collider>();
				Animation animation = model.AddComponent<Animation>();
				// Fireengine gets a third clip, "wait01". Clips are added in array order, so
				// "enter" is the first, and it is the one a bare Animation.Play() starts.
				string[] clips = page == "Fireengine" ? new[] { "enter", "wait", "wait01" } : new[] { "enter", "wait" };
				foreach (string clip in clips)
					animation.AddClip(new AnimationClip(2f) { name = clip }, clip);
				// The model gets an AudioSource with no clip.
				Sound(model, null, 0f);

				// chMaterials[i] holds page i's ChangeMaterial. It is added before the character
				// component, so it already exists when that component's Awake runs.
				ChangeMaterial change = main.chMaterials[i] = model.AddComponent<ChangeMaterial>();
				// One camera serves as both mainCam and rdCam.
				change.mainCam = change.rdCam = camera;
				change.obj_Content = pageObject;
				change.panel_Recognition = recognition.panel_Recognition;
				change.checkStartContent = checkStart;
				change.mainButton = main;
				change.help_HomeButton = help;
				change.recognitionButton = recognition;
				change.contentID = i + 1;
				change.contentName = page;
				// The model's name is the page name, so page "Airplane" saves as "Airplane.png".
				change.SAVE_FILE_NAME = model.name + ".png";

				// The character class is found by its exact page name in ChangeMaterial's
				// assembly, with no namespace. If no such type exists, GetType gives null and
				// AddComponent then fails. Because the fields are set through dynamic, a field the
				// class lacks fails only at run time.
				dynamic character = model.AddComponent(typeof(ChangeMaterial).Assembly.GetType(page));
				character.chMaterial = change;
				character.recognitionButton = recognition;
				character.checkStartContent = checkStart;
				character.contentID = i + 1;
				// There is one clip per animation clip: "Fireengine_0" to "Fireengine_2", or
				// "Crab_0" and "Crab_1" for a two-clip page. Each lasts 3 s (24000 samples), and
				// the array is typed as UnityEngine.Object[].
				character.audioClips = Enumerable.Range(0, clips.Length).Select(n => (UnityEngine.Object)Clip(page + "_" + n, 3f)).ToArray();
			}
			// Help_HomeButton receives all 28 models in the order of Pages.
			help.Target = models;

			EnterParticle enter = Sound(Make("EnterParticle"), "enter_sparkle", 1f).gameObject.AddComponent<EnterParticle>();
			enter.Targets = models;
			enter.mainButton = main;
			Particles(enter.gameObject, "Sparkle", "Stars");
			WaterParticle water = Make("WaterParticle").AddComponent<WaterParticle>();
			// IndexOf finds "Fireengine" at index 9. Without that name it would give -1 and the
			// array access would throw.
			water.Target = models[Array.IndexOf(Pages, "Fireengine")];
			water.mainButton = main;
			Particles(water.gameObject, "Water");

			GameObject narration = Sound(Make("TouchNarration"), "twinkle", 1f).gameObject;
			// The touch text particles sit under TouchNarration, which holds the "twinkle" sound;
			// their own AudioSource has no clip.
			TouchTextParticle touchText = Sound(Make("TouchTextParticle", narration), null, 0f).gameObject.AddComponent<TouchTextParticle>();
			touchText.mainButton = main;
			touchText.help_HomeButton = help;
			touchText.panel_DragPinchGuide = dragPinchGuide;
			touchText.panel_TargetSelect = recognition.panel_TargetSelect;
			touchText.particleMaterial = new Material();
			touchText.particleSystems = Particles(touchText.gameObject, "Rain", "Spark");
			// Particles returns the systems in name order, so index 0 is "Rain". Its renderer
			// shares the particleMaterial object, so changes to that material reach "Rain" but not
			// "Spark".
			touchText.particleSystems[0].GetComponent<Renderer>().material = touchText.particleMaterial;
			main.touchTextParticle = touchText;

			Make("TouchReject").AddComponent<TouchReject>();
		}

		/// <summary>
		/// A null parent makes a root object. The parent is set before the active flag, and an
		/// object made inactive also drops its coroutines, none of which exist yet.
		/// </summary>
		static GameObject Make(string name, GameObject parent = null, bool active = true)
		{
			GameObject obj = new GameObject(name);
			// Setting parent also adds the child to the parent's children list, which
			// GetComponentsInChildren walks.
			obj.transform.parent = parent?.transform;
			obj.SetActive(active);
			return obj;
		}

		static Image UI(string name, GameObject parent, Sprite sprite = null, bool active = true)
		{
			Image image = Make(name, parent, active).AddComponent<Image>();
			image.sprite = sprite;
			return image;
		}

		static GameObject Corner(string name, GameObject parent, float x, float y)
		{
			GameObject corner = Make(name, parent);
			corner.transform.position = new Vector3(x, y, 0f);
			return corner;
		}

		/// <summary>
		/// Each named child gets a Renderer, then a ParticleSystem, which plays from creation. The
		/// result keeps the order of the names.
		/// </summary>
		static ParticleSystem[] Particles(GameObject parent, params string[] names)
		{
			return names.Select(n => Make(n, parent)).Select(o => { o.AddComponent<Renderer>(); return o.AddComponent<ParticleSystem>(); }).ToArray();
		}

		static AudioSource Sound(GameObject obj, string clip, float seconds)
		{
			AudioSource source = obj.AddComponent<AudioSource>();
			source.clip = clip == null ? null : Clip(clip, seconds);
			return source;
		}

		/// <summary>
		/// The sample count is seconds × 8000, truncated, in mono. For example, 0.2 s gives 1600
		/// samples, and the clip's length reads back as 1600 / 8000 = 0.2 s.
		/// </summary>
		static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false); }

		static Sprite Sprite(string name)
		{
			// Each sprite is a 1 x 1 texture carrying the given name, with a centre pivot at 100
			// pixels per unit.
			return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
		}

		static Sprite[] Sprites(string name, int count)
		{
			return Enumerable.Range(1, count).Select(n => Sprite(name + n)).ToArray();
		}
	}
}

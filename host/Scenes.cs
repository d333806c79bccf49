using UnityEngine;

/// <summary>
/// Unity's part for the scenes (what the scene files and the Inspector hold): a builder per scene
/// index creates the objects, components and references that the scene's scripts read, and no
/// more. Prefabs are templates under an inactive holder named "Prefabs"; buttons are named for
/// what they do and carry the UIBtn type of their action. Art is placeholders.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene(0, BuildStartup);
		Engine.RegisterScene(1, MenuScene.Build);
		Engine.RegisterScene(2, GameScene.Build);
		Engine.RegisterScene(4, BuildRegistration);
		Engine.RegisterScene(5, BuildLoading);
		Engine.RegisterScene(7, BuildCredits);
	}

	/// <summary>
	/// Startup (0): resolution switch, then the kept MainController object with NetworkController
	/// and SoundController; its dialog prefabs sit under it so they are kept with it.
	/// </summary>
	static void BuildStartup()
	{
		GameObject panel = Root();
		ResolutionSwitchController res = Obj("ResolutionSwitch", panel).AddComponent<ResolutionSwitchController>();
		GameObject assets = Holder(res.gameObject);
		res.ReferenceAtlas = Obj("ReferenceAtlas", assets).AddComponent<UIAtlas>();
		res.ReferenceFont = Obj("ReferenceFont", assets).AddComponent<UIFont>();
		res.ReferenceBoldFont = Obj("ReferenceBoldFont", assets).AddComponent<UIFont>();
		res.ReferenceArialFont = Obj("ReferenceArialFont", assets).AddComponent<UIFont>();
		res.SDAtlasName = "SDAtlas";
		res.HDAtlasName = "HDAtlas";
		res.SHDAtlasName = "SHDAtlas";
		res.SDFontName = "SDFont";
		res.HDFontName = "HDFont";
		res.SHDFontName = "SHDFont";
		res.SDBoldFontName = "SDBoldFont";
		res.HDBoldFontName = "HDBoldFont";
		res.SHDBoldFontName = "SHDBoldFont";
		res.SDArialFontName = "SDArialFont";
		res.HDArialFontName = "HDArialFont";
		res.SHDArialFontName = "SHDArialFont";

		GameObject main = new GameObject("MainController");
		MainController mc = main.AddComponent<MainController>();
		main.AddComponent<NetworkController>();
		SoundController sound = main.AddComponent<SoundController>();
		sound.musicSource = Audio(main, "Music");
		sound.bossMusicSource = Audio(main, "BossMusic");
		sound.menuMusicSource = Audio(main, "MenuMusic");
		sound.click = Audio(main, "Click");
		sound.bite = Audio(main, "Bite");
		sound.throwCoconut = Audio(main, "ThrowCoconut");
		sound.fire = Clip("fire");
		sound.wood = Clip("wood");
		sound.collectCoin = Clip("collectCoin");
		sound.hitSmall = Clip("hitSmall");
		sound.throwUltimate = Clip("throwUltimate");
		GameObject prefabs = Holder(main);
		mc.infoDialogPrefab = InfoDialog(prefabs).gameObject;
		mc.exitConfirmDialogPrefab = ConfirmDialog(prefabs, "ExitDialog", "QuitBtn", 21).gameObject;
		mc.parent = panel;

		Obj("Start", panel).AddComponent<StartController>();
	}

	/// <summary>
	/// Login and registration (4): the login form with the switch to the register form, and back.
	/// </summary>
	static void BuildRegistration()
	{
		GameObject panel = Root();
		GameObject prefabs = Holder(null);
		RegistrationController reg = Obj("Registration", panel).AddComponent<RegistrationController>();
		reg.parent = panel;
		reg.loadingUIPrefab = LoadingUI(prefabs);
		reg.dialogPrefab = ConfirmDialog(prefabs, "GuestDialog", "ConfirmGuestBtn", 15).gameObject;
		reg.output = Label(panel, "Output", string.Empty);

		reg.loginScreen = Obj("LoginScreen", panel);
		reg.username = TextInput(reg.loginScreen, "Username");
		reg.password = TextInput(reg.loginScreen, "Password");
		Btn(reg.loginScreen, "LoginBtn", 12);
		reg.registerScreen = Obj("RegisterScreen", panel);
		reg.usernameReg = TextInput(reg.registerScreen, "UsernameReg");
		reg.passwordReg = TextInput(reg.registerScreen, "PasswordReg");
		Btn(reg.registerScreen, "RegisterBtn", 14);
		reg.registerScreen.SetActive(false);

		reg.loginScreenBtn = Btn(panel, "ShowRegisterBtn", 13);
		reg.registerScreenBtn = Btn(panel, "ShowLoginBtn", 17);
		reg.registerScreenBtn.SetActive(false);
		Btn(panel, "GuestBtn", 20);
	}

	/// <summary>
	/// Loading (5): a tip and the loading animation; LoadingController then loads sceneToLoad.
	/// </summary>
	static void BuildLoading()
	{
		GameObject panel = Root();
		LoadingController loading = Obj("Loading", panel).AddComponent<LoadingController>();
		loading.tips = Label(loading.gameObject, "Tips", string.Empty);
		Loading(loading.gameObject);
	}

	/// <summary>
	/// Credits (7): the credits text and a button back to the menu.
	/// </summary>
	static void BuildCredits()
	{
		GameObject panel = Root();
		Obj("Credits", panel).AddComponent<CreditController>();
		Label(panel, "CreditsText", TextString.CREDIT);
		Button(panel, "BackBtn").AddComponent<UILoadSceneBtn>().scene = Utility.SCENE.Menu;
	}

	// ---- Parts shared by the scenes ----

	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// An inactive holder named "Prefabs" for templates.
	/// </summary>
	public static GameObject Holder(GameObject parent)
	{
		GameObject go = Obj("Prefabs", parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// "UI Root" (UIRoot, UIRootHelper) > "Camera" > "Panel"; returns the panel.
	/// </summary>
	public static GameObject Root()
	{
		GameObject root = new GameObject("UI Root");
		root.layer = 8;
		root.AddComponent<UIRoot>();
		root.AddComponent<UIRootHelper>();
		GameObject cam = Obj("Camera", root);
		cam.AddComponent<Camera>().orthographic = true;
		GameObject panel = Obj("Panel", cam);
		panel.AddComponent<UIPanel>();
		return panel;
	}

	public static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, string sprite)
	{
		UISprite s = Obj(name, parent).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// A button with its background sprite and the UIBtn of its action.
	/// </summary>
	public static GameObject Btn(GameObject parent, string name, int type)
	{
		GameObject go = Button(parent, name);
		go.AddComponent<UIBtn>().type = type;
		return go;
	}

	/// <summary>
	/// A button's object and sprite, for the button scripts other than UIBtn.
	/// </summary>
	public static GameObject Button(GameObject parent, string name)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>().spriteName = "btn";
		return go;
	}

	public static UIInput TextInput(GameObject parent, string name)
	{
		UIInput input = Obj(name, parent).AddComponent<UIInput>();
		input.label = Label(input.gameObject, "Label", string.Empty);
		return input;
	}

	public static UIPanel Panel(GameObject parent, string name)
	{
		return Obj(name, parent).AddComponent<UIPanel>();
	}

	public static GameObject Table(GameObject parent, string name, int columns)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UITable>().columns = columns;
		return go;
	}

	static AudioSource Audio(GameObject parent, string name)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		source.clip = Clip(name);
		source.volume = 0.4f;
		source.loop = name.EndsWith("Music");
		return source;
	}

	public static AudioClip Clip(string name)
	{
		return Resources.Load(name, typeof(AudioClip)) as AudioClip;
	}

	/// <summary>
	/// A model: a mesh renderer with its own material.
	/// </summary>
	public static Renderer Model(GameObject parent, string name)
	{
		MeshRenderer r = Obj(name, parent).AddComponent<MeshRenderer>();
		r.material = new Material(Shader.Find("Diffuse"));
		return r;
	}

	public static Texture2D Tex(string name)
	{
		return Resources.Load(name, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// The loading animation: a pulsing sprite and the "Loading..." label.
	/// </summary>
	public static UILoading Loading(GameObject parent)
	{
		GameObject go = Obj("LoadingAnim", parent);
		UILoading loading = go.AddComponent<UILoading>();
		loading.sprite = Sprite(go, "Spinner", "loading").gameObject;
		loading.mText = Label(go, "LoadingText", "Loading");
		return loading;
	}

	/// <summary>
	/// The loading overlay shown while a request runs.
	/// </summary>
	public static GameObject LoadingUI(GameObject prefabs)
	{
		GameObject go = Obj("LoadingUI", prefabs);
		Sprite(go, "Bg", "black");
		Loading(go);
		return go;
	}

	/// <summary>
	/// The info dialog: a text and its OK button (UIDestroyDialogBtn).
	/// </summary>
	public static UIInfoDialog InfoDialog(GameObject prefabs)
	{
		GameObject go = Obj("InfoDialog", prefabs);
		Sprite(go, "Bg", "dialog");
		UIInfoDialog dialog = go.AddComponent<UIInfoDialog>();
		dialog.desc = Label(go, "Desc", string.Empty);
		dialog.btn = Button(go, "OkBtn").AddComponent<UIDestroyDialogBtn>();
		dialog.btn.infoDialog = dialog;
		return dialog;
	}

	/// <summary>
	/// A yes/no dialog (UILogoutDialog): the confirm button has UIBtn confirmType, "CancelBtn" 0.
	/// </summary>
	public static UILogoutDialog ConfirmDialog(GameObject prefabs, string name, string confirmName, int confirmType)
	{
		GameObject go = Obj(name, prefabs);
		Sprite(go, "Bg", "dialog");
		UILogoutDialog dialog = go.AddComponent<UILogoutDialog>();
		dialog.desc = Label(go, "Desc", string.Empty);
		dialog.confirmBtnObj = Btn(go, confirmName, confirmType);
		dialog.cancelBtnObj = Btn(go, "CancelBtn", 0);
		return dialog;
	}
}

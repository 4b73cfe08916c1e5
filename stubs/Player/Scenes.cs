// The host's part of Unity's scenes: the three scenes built in code, with the game's scripts on
// their objects and the references and inspector values those scripts need. Nothing is built for looks.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("Game", Game);
		Host.RegisterScene("Purchase", Purchase);
	}

	static GameObject Make(string name, GameObject parent = null, bool clickable = false)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		if (clickable) go.AddComponent<BoxCollider>();
		return go;
	}

	static void Message(GameObject go, UIButtonMessage.Trigger trigger, string function, GameObject target = null)
	{
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.trigger = trigger;
		message.functionName = function;
		message.target = target;
	}

	static T Button<T>(string name) where T : Component
	{
		GameObject button = Make(name, null, true);
		// Each such button sends ButtonClicked to its own object, because the message target stays
		// null.
		Message(button, UIButtonMessage.Trigger.OnClick, "ButtonClicked");
		return button.AddComponent<T>();
	}

	static AudioClip Clip(string path) { return Resources.Load(path) as AudioClip; }

	static Animation Animated(GameObject go, string clipName, System.Type type, string property, params Keyframe[] keys)
	{
		var clip = new AnimationClip { name = clipName };
		// An empty path writes the curve onto the animated object itself rather than onto a child.
		clip.SetCurve("", type, property, new AnimationCurve(keys));
		Animation animation = go.AddComponent<Animation>();
		animation.clip = clip;
		animation.playAutomatically = false;
		return animation;
	}

	static FadeController Fade()
	{
		GameObject fade = Make("Fade");
		fade.transform.localPosition = Vector3.forward * 100;
		fade.AddComponent<Renderer>().sharedMaterial = new Material();
		FadeController fading = fade.AddComponent<FadeController>();
		fading.FadeIn = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f));
		fading.FadeOut = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f));
		return fading;
	}

	static void Intro()
	{
		FadeController fading = Fade();
		GameObject companies = Make("Companies");
		companies.AddComponent<CompanyCounter>();
		foreach (string logo in new[] { "Logo1", "Logo2" })
		{
			GameObject company = Make(logo, companies, true);
			company.AddComponent<CompanyDetection>();
			Message(company, UIButtonMessage.Trigger.OnPress, "Selected");
			Message(company, UIButtonMessage.Trigger.OnRelease, "Deselected");
		}

		GameObject root = Make("Intro");
		GameObject menu = Make("Menu", root);
		AudioSource music = Make("IntroMusic", root).AddComponent<AudioSource>();
		music.clip = Clip("Sounds/IntroMusic");
		music.loop = true;
		music.playOnAwake = false;
		AnimateIntro intro = root.AddComponent<AnimateIntro>();
		intro.Companies = companies.transform;
		intro.Menu = menu.transform;
		intro.StaticMenuObjects = Make("StaticMenuObjects", root).transform;
		intro.IntroMusic = music;
		Animation menuIntro = Animated(menu, "MenuIntro", typeof(Transform), "localPosition.y", new Keyframe(0f, -100f), new Keyframe(1f, 0f));
		// Only the menu's clip starts when its object is enabled; every other clip made by
		// Animated waits for a script to call Play.
		menuIntro.playAutomatically = true;

		NewGameButton newGame = Make("NewGame", menu, true).AddComponent<NewGameButton>();
		newGame.IntroMusic = music;
		newGame.Fading = fading;
		ContinueButton continueGame = Make("Continue", menu, true).AddComponent<ContinueButton>();
		continueGame.IntroMusic = music;
		continueGame.Fading = fading;
		BuyButton buy = Make("Buy", menu, true).AddComponent<BuyButton>();
		buy.IntroMusic = music;
		buy.Fading = fading;
		Make("Exit", menu, true).AddComponent<ExitButton>();
		Make("Facebook", menu, true).AddComponent<FacebookButton>().URL = "https://www.facebook.com/";
		GameObject web = Make("Web", menu, true);
		UrlButton url = web.AddComponent<UrlButton>();
		url.URL = "https://www.example.com/";
		url.AnimationEffect = Animated(web, "WebPress", typeof(Transform), "localScale.x", new Keyframe(0f, 1f), new Keyframe(0.5f, 1.5f));

		GameObject panel = Make("Panel", root);
		MenuSelector selector = panel.AddComponent<MenuSelector>();
		selector.CreditsPanelMovement = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 800f));
		Make("Credits", menu, true).AddComponent<CreditsButton>().PanelMenuSelector = selector;
		Make("CloseCredits", panel, true).AddComponent<CloseCreditsButton>().PanelMenuSelector = selector;
		GameObject aurora = Make("AuroraMoving", panel);
		AuroraMoving moving = aurora.AddComponent<AuroraMoving>();
		moving.AuroraFrame = aurora.AddComponent<UITexture>();
		moving.AuroraImages = new Texture[4];
		for (int i = 0; i < 4; i++) moving.AuroraImages[i] = Resources.Load("Intro/Aurora_" + i) as Texture;
		selector.AuroraMovement = Animated(aurora, "AuroraMovement", typeof(AuroraMoving), "AuroraImageNumber", new Keyframe(0f, 0f), new Keyframe(2f, 3f));
		Make("Aurora", menu, true).AddComponent<PlayAuroraMovement>().AuroraMovement = selector.AuroraMovement;
		// PanelAurora sends PlayAuroraMovement to the panel, which holds MenuSelector, and not to
		// itself.
		Message(Make("PanelAurora", panel, true), UIButtonMessage.Trigger.OnClick, "PlayAuroraMovement", panel);

		GameObject ship = Make("SpaceShip", Make("Space", menu), true);
		ship.tag = "SpaceShip";
		Make("Flame", ship).AddComponent<UISpriteAnimation>();

		GameObject rights = Make("Rights");
		rights.AddComponent<dikaiomata>().GAMESKU = "gamesku";
		rights.AddComponent<RightsController>().ActionButton = buy.gameObject;
	}

	static void Game()
	{
		GameObject controller = Make("Controller");
		ViewController view = controller.AddComponent<ViewController>();
		GameUIController ui = controller.AddComponent<GameUIController>();
		AudioController audio = controller.AddComponent<AudioController>();
		InventoryController inventory = controller.AddComponent<InventoryController>();
		controller.AddComponent<LoadIntroOnBack>();
		audio.DefaultBackMusic = Clip("Sounds/DefaultMusic");
		audio.ButtonClick = Clip("Sounds/ButtonClick");
		audio.InventoryItemClick = Clip("Sounds/InventoryItemClick");

		view.GameMenuCamera = Make("GameMenuCamera").AddComponent<Camera>();
		GameObject video = Make("Video");
		MobileVideoLoader loader = video.AddComponent<MobileVideoLoader>();
		loader.Audio = video.AddComponent<AudioSource>();
		loader.Audio.playOnAwake = false;
		loader.VideoTexture = video.AddComponent<MobileMovieTexture>();
		loader.Surface = Make("Surface", video);
		view.VideoCamera = loader;
		GameObject background = Make("Background");
		view.Background = background.AddComponent<UITexture>();
		background.AddComponent<InitMainView>();
		view.Items = Make("Items").transform;

		GameObject prefabs = Make("Prefabs");
		// The holder is inactive, so its templates stay out of look's tree and cannot be found by
		// click until they are copied elsewhere.
		prefabs.SetActive(false);
		GameObject item = Make("Item", prefabs, true);
		item.AddComponent<UITexture>();
		item.AddComponent<ItemClickedBehavior>();
		Message(item, UIButtonMessage.Trigger.OnClick, "ItemClicked");
		view.ItemPrefab = item;
		GameObject slot = Make("InventoryItem", prefabs, true);
		slot.AddComponent<InventoryItem>().ItemImage = slot.AddComponent<UISprite>();
		Message(slot, UIButtonMessage.Trigger.OnClick, "Clicked");
		inventory.InventoryItemPrefab = slot;

		ui.HomeButton = Button<HomeButtonBehavior>("Home").gameObject;
		ui.BackButton = Button<BackButtonBehavior>("Back").gameObject;
		ui.OppositeButton = Button<OppositeButtonBehavior>("Opposite").gameObject;
		Button<ShowMenuButtonBehavior>("Menu");
		GameObject slots = Make("Slots");
		slots.AddComponent<UIDraggablePanel>();
		inventory.Grid = Make("Grid", slots).AddComponent<UIGrid>();
		InventoryButtonBehavior bag = Button<InventoryButtonBehavior>("Inventory");
		bag.Slots = slots;
		bag.Background = bag.gameObject.AddComponent<UISlicedSprite>();
		bag.InventoryImage = "Bag";
		bag.InventoryOpenImage = "Bag_Open";
	}

	static void Purchase()
	{
		FadeController fading = Fade();
		GameObject panel = Make("Panel");
		PurchaseButtonController buttons = panel.AddComponent<PurchaseButtonController>();
		panel.AddComponent<PurchaseBuyProcedure>().GAMESKU = "gamesku";
		buttons.Fading = fading;
		buttons.BuyButton = Make("Buy", panel, true);
		buttons.BuyButton.AddComponent<PurchaseBuyButton>();
		buttons.MenuButton = Make("Menu", panel, true);
		buttons.MenuButton.AddComponent<PurchaseMenuButton>().Fading = fading;
		buttons.GameButton = Make("Game", panel, true);
		buttons.GameButton.AddComponent<PurchaseBackToGameButton>().Fading = fading;
		GameObject thanks = Make("ThankYouImage");
		thanks.transform.position = Vector3.one * 10000f;
		buttons.ThankYouImage = thanks.transform;
		Make("ThankYou", thanks, true).AddComponent<PurchaseThankYouButtton>().Fading = fading;
	}
}

/*
 * Builds the main scene's whole UI under one canvas and wires its controllers together by setting
 * their fields and adding persistent listeners, so most of the work is order: a component must
 * exist before another's listener or field can point at it. The paywall controller is made first
 * and then used by the pause menu's pay button, the map button, the back button manager and the
 * payment model. The pause UI, map, monster popup, cut-scene bars and loading panel follow, each
 * taking references to objects built earlier. The helpers below each make one button or panel, add
 * its component and hook its click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The Main Scene's UI in screen pixels: pause menu and its panels, parents' area,
        /// paywall, map, monster popup, cut-scene bars and the loading panel.</summary>
        static void BuildUI(MainRefs m)
        {
            Add<EventSystem>(Obj("EventSystem"));
            var canvas = Canvas("UICanvas").transform;

            // Paywall first: its back-key handling runs before the pause panel's.
            var paywallCanvas = UI("PaywallCanvas", canvas, 0, 0, 0, 0);
            var pcc = Add<PaywallCanvasController>(paywallCanvas);
            var root = UI("PaywallRoot", paywallCanvas.transform, 640, 360, 1280, 720);
            Image(root);
            pcc.root = root;
            pcc.buyText = Text("BuyText", root.transform, 0, 60);
            pcc.buyButton = Button("BuyButton", root.transform, 0, -60, () => pcc.SetStateAgePopUp(true), 200, 80).gameObject;
            Button("PaywallClose", root.transform, 540, 280, () => pcc.SetStateMainPanel(false), 80, 80);
            // The "Managers" object must already exist when this runs. If it does not,
            // GameObject.Find returns null and the GetComponent call throws.
            var purchaser = GameObject.Find("Managers").GetComponent<Purchaser>();
            Button("RestoreButton", root.transform, 0, -200, purchaser.RestorePurchases, 200, 60);
            pcc.greyOverlay = UI("GreyOverlay", root.transform, 0, 0, 1280, 720);
            pcc.agePopup = UI("AgePopup", root.transform, 0, 0, 600, 400);
            Image(pcc.agePopup);
            pcc.ageInput = Input("AgeInput2", pcc.agePopup.transform, 0, 0);
            // Both listeners ignore the string they receive. Each change to the field re-runs
            // AgeTestUpdate, and ending the edit runs AgeTestComplete.
            pcc.ageInput.onValueChange.AddPersistentListener(s => pcc.AgeTestUpdate());
            pcc.ageInput.onEndEdit.AddPersistentListener(s => pcc.AgeTestComplete());
            Button("AgePopupClose", pcc.agePopup.transform, 260, 160, () => pcc.SetStateAgePopUp(false), 60, 60);
            pcc.successPanel = UI("SuccessPanel", root.transform, 0, 0, 600, 400);
            Button("SuccessOk", pcc.successPanel.transform, 0, -100, () => pcc.SetStateSuccessPanel(false), 160, 60);
            pcc.failPanel = UI("FailPanel", root.transform, 0, 0, 600, 400);
            Button("FailOk", pcc.failPanel.transform, 0, -100, () => pcc.SetStateFailPanel(false), 160, 60);
            pcc.internetPopup = UI("InternetPopup", root.transform, 0, 0, 600, 400);
            Button("InternetOk", pcc.internetPopup.transform, 0, -100, () => pcc.SetStateInternetPopup(false), 160, 60);
            // The root is switched off last, together with its panels, so the whole paywall starts
            // hidden. Only the SetState calls wired to buttons here and elsewhere can bring it
            // back.
            foreach (var g in new[] { pcc.greyOverlay, pcc.agePopup, pcc.successPanel, pcc.failPanel, pcc.internetPopup, root }) g.SetActive(false);

            // The pause UI: parentPanel holds the in-game and the pause panels.
            var pauseUI = UI("PauseUI", canvas, 0, 0, 0, 0);
            // The manager sits on its own object beside PauseUI, not inside it. Its parentPanel
            // field is what points it at the panels.
            var pmm = Add<PauseMenuManager>(UI("PauseMenuManager", canvas, 0, 0, 0, 0));
            pmm.parentPanel = pauseUI;

            var ingame = UI("IngamePanel", pauseUI.transform, 0, 0, 0, 0);
            var ipc = pmm.ingamePanelController = Add<IngamePanelController>(ingame);
            ipc.pauseMenuManager = pmm;
            var group = UI("PauseButtonGroup", ingame.transform, 70, 650, 120, 120);
            ipc.animator_PauseButtonGroup = Anim(group);
            var pauseButton = UI("PauseButton", group.transform, 0, 0, 100, 100);
            ipc.image_PauseButton = Image(pauseButton);
            var trigger = Add<EventTrigger>(pauseButton);
            // The pause button uses an EventTrigger rather than a Button, so press and release
            // reach the controller separately. The host's press command looks for exactly this
            // trigger.
            On(trigger, EventTriggerType.PointerDown, e => ipc.OnPressPauseButton());
            On(trigger, EventTriggerType.PointerUp, e => ipc.OnReleasePauseButton());
            ipc.image_BorderPauseButton = Image(UI("BorderPauseButton", group.transform, 0, 0, 120, 120), false);

            var pausePanel = UI("PausePanel", pauseUI.transform, 640, 360, 1280, 720);
            var ppc = pmm.pausePanelController = Add<PausePanelController>(pausePanel);
            ppc.backgroundImage = Image(pausePanel);
            ppc.pauseMenuManager = pmm;
            // A transparent, screen-sized button made before the other children of the pause
            // panel. It stays a click target for closing a cut-scene while drawing nothing.
            ppc.closeCutsceneButton = Button("CloseCutsceneButton", pausePanel.transform, 0, 0, ppc.OnCloseCutscene, 1280, 720).gameObject;
            ppc.closeCutsceneButton.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            ppc.titlePanel = UI("TitlePanel", pausePanel.transform, 0, 250, 600, 100);
            ppc.openButton = Button("OpenButton", pausePanel.transform, 560, 300, pmm.Close, 100, 100).gameObject;
            ppc.crosspromoButton = Button("CrosspromoButton", pausePanel.transform, -560, -300, ppc.OpenCrosspromoPanel, 100, 100).gameObject;
            // The pay button opens the paywall through pcc, which is why the paywall has to be
            // built before the pause panel.
            ppc.payButton = Button("PayButton", pausePanel.transform, 560, -300, () => pcc.SetStateMainPanelFromPause(true), 100, 100).gameObject;
            ppc.languageDropDown = UI("LanguageDropDown", pausePanel.transform, 0, 0, 10, 10);
            ppc.rateMePanel = UI("RateMePanel", pausePanel.transform, 0, 0, 10, 10);

            // The central widgets: sound switches, restart, parents, language.
            var central = ppc.centralWidgetsPanel = UI("CentralWidgetsPanel", pausePanel.transform, 0, 0, 900, 200);
            var cwp = ppc.centralWidgets = Add<CentralWidgetsPanel>(central);
            // Its back key runs before the other widgets' ones, so one press steps back once.
            var mainBack = Back(central, BackButtonController.BackType.Close_Menu, null, ppc);
            // Gives this back handler the paywall root, which starts inactive.
            mainBack.workIfObjectDeactivated = root;
            var sfx = SoundSwitch("SfxButton", central.transform, -300, SoundButton.Type.SFX, ppc);
            var music = SoundSwitch("MusicButton", central.transform, -150, SoundButton.Type.MUSIC, ppc);
            // The button is made with no action and hooked once RestartLevelButton exists, because
            // the listener needs that component's method. The contact, parents and language
            // buttons follow the same two-step pattern.
            var restart = Button("RestartButton", central.transform, 0, 0, null).gameObject;
            var rlb = Add<RestartLevelButton>(restart);
            restart.GetComponent<Button>().onClick.AddPersistentListener(rlb.Restart);
            var parents = Button("ParentsButton", central.transform, 150, 0, null).gameObject;
            var language = Button("LanguageSelector", central.transform, 300, 0, null).gameObject;
            // The order here is the layout's left-to-right order. The x positions run from -300 to
            // 300 in steps of 150.
            cwp.centralWidgets = new[] { sfx, music, restart, parents, language };

            var ageTest = ppc.ageTestPanel = UI("AgeTestPanel", pausePanel.transform, 0, 0, 700, 500);
            Image(ageTest);
            var atp = Add<AgeTestPanel>(ageTest);
            atp.pausePanelController = ppc;
            atp.ageText = Text("AgeText", ageTest.transform, 0, 120, "");
            atp.inputField = Input("AgeInput", ageTest.transform, 0, 0);
            Button("AgeClose", ageTest.transform, 320, 220, atp.OnClickClose, 60, 60);
            // The age test, parental and crosspromo panels step back to the initial widgets. The
            // text and confirm panels pass To_Widget with the parental panel, so back returns
            // there instead.
            Back(ageTest, BackButtonController.BackType.InitialWidget, null, ppc);

            var parental = ppc.parentalPanel = UI("ParentalPanel", pausePanel.transform, 0, 0, 1000, 600);
            Image(parental);
            Back(parental, BackButtonController.BackType.InitialWidget, null, ppc);
            Page("AboutButton", parental.transform, -300, 150, "About");
            Page("PrivacyButton", parental.transform, -100, 150, "Privacy");
            Page("TermsButton", parental.transform, 100, 150, "Terms");
            // Only the rate link goes through the age test panel; the shop link passes no gate and
            // opens at once.
            Link("RateButton", parental.transform, -300, 0, atp, ParentalGateData.GooglePlayLink);
            Link("ShopButton", parental.transform, -100, 0, null, ParentalGateData.merchandiseLink);
            var contact = Button("ContactButton", parental.transform, 100, 0, null).gameObject;
            var mail = Add<OpenEmail>(contact, e => { e.email = ParentalGateData.ContactEmail; e.subjectKey = "Email_Subject"; e.bodyKey = "Email_Body"; });
            contact.GetComponent<Button>().onClick.AddPersistentListener(mail.Open);
            ppc.resetButton = Button("ResetButton", parental.transform, 300, 0, null).gameObject;
            Button("ParentalClose", parental.transform, 460, 260, ppc.OpenInitialWidgets, 60, 60);

            var textPanel = ppc.simpleTextPanel = UI("SimpleTextPanel", pausePanel.transform, 0, 0, 1000, 600);
            Image(textPanel);
            var stp = ppc.simpleTextPanelScript = Add<SimpleTextPanel>(textPanel);
            var header = UI("Header", textPanel.transform, 0, 250, 1000, 100);
            stp.headerBackground = Image(header, false);
            stp.headerText = Text("HeaderText", header.transform, 0, 0);
            stp.contentText = Text("ContentText", textPanel.transform, 0, 0);
            var textClose = Button("TextClose", textPanel.transform, 460, 250, ppc.OnCloseSimpleTextPanel, 60, 60);
            stp.linkTexts = new[] { Text("TextCloseLabel", textClose.transform, 0, 0, "<") };
            Back(textPanel, BackButtonController.BackType.To_Widget, parental, ppc);

            var confirm = ppc.confirmPanel = UI("ConfirmPanel", pausePanel.transform, 0, 0, 600, 400);
            Image(confirm);
            var cp = Add<ConfirmPopup>(confirm, c => c.pausePanelController = ppc);
            Button("ConfirmYes", confirm.transform, -100, -100, cp.OnConfirmReset, 120, 60);
            // "No" reopens the parental panel rather than closing the popup.
            Button("ConfirmNo", confirm.transform, 100, -100, ppc.OpenParentalPanel, 120, 60);
            Back(confirm, BackButtonController.BackType.To_Widget, parental, ppc);
            // Hooked only now because the confirm panel it enables is made just above.
            ppc.resetButton.GetComponent<Button>().onClick.AddPersistentListener(() => ppc.EnableWidget(confirm));

            var alert = ppc.alert = UI("Alert", pausePanel.transform, 0, 0, 600, 300);
            ppc.alertPopupScript = Add<AlertPopup>(alert, a => a.alertText = Text("AlertText", alert.transform, 0, 0));
            var crosspromo = ppc.crosspromoPanel = UI("CrosspromoPanel", pausePanel.transform, 0, 0, 800, 500);
            Image(crosspromo);
            Button("CrosspromoGet", crosspromo.transform, 0, -150, atp.InitializeAndSetupCrosspromotion, 200, 80);
            Back(crosspromo, BackButtonController.BackType.InitialWidget, null, ppc);

            // Wired late: it needs both the age test panel and the parental panel built above.
            parents.GetComponent<Button>().onClick.AddPersistentListener(() => atp.InitializeAndShowParentalGate(parental));
            BuildLanguageSelector(language, central.transform);

            // The map: its button, and the map panel with one destination a chapter. The map grows to the
            // size of its parent, the screen-sized canvas.
            var canvasRect = (RectTransform)canvas;
            // With the pivot at the corner and a 1280 by 720 size, canvas positions read as screen
            // pixels. For example, (640, 360) is the screen's centre, which is where the map,
            // popup, bars and loading panel are placed.
            canvasRect.pivot = Vector2.zero;
            canvasRect.sizeDelta = new Vector2(1280, 720);
            var mapRoot = UI("MapRoot", canvas, 640, 360, 0, 0);
            var tm = Add<TimeMachineUI>(mapRoot);
            tm.pausePanel = pausePanel;
            tm.animator = Anim(mapRoot);
            var mapPanel = UI("MapPanel", mapRoot.transform, 0, 0, 1280, 720);
            Image(mapPanel);
            tm.destinationButtonParent = mapPanel.transform;
            var mp = Add<MapPanel>(mapPanel);
            mp.buttons = new TimeMachineButton[Chapters.Length];
            mp.footprintMonster = new GameObject[Chapters.Length];
            for (int i = 0; i < Chapters.Length; i++)
            {
                // Destinations are 140 pixels apart starting at -560. Chapter 1 sits at -560 and
                // chapter 9 would sit at 560.
                var dest = UI("Dest_" + (i + 1), mapPanel.transform, -560 + 140 * i, 0, 120, 120);
                Image(UI("Frame", dest.transform, 0, 0, 120, 120), false);
                // Every destination starts non-interactable; nothing in this method turns it on.
                var b = Add<Button>(dest, x => { x.targetGraphic = Image(dest); x.interactable = false; });
                var tmb = mp.buttons[i] = Add<TimeMachineButton>(dest, t => { t.tmUI = tm; t.sceneName = Chapters[i]; });
                tmb.icon = UI("Icon", dest.transform, 0, 0, 100, 100);
                tmb.questionMark = UI("QuestionMark", dest.transform, 0, 0, 100, 100);
                b.onClick.AddPersistentListener(tmb.LoadLevel);
                tm.destinationButtons.Add(dest);
                // Each footprint sits 70 pixels right of its destination and 200 below, for
                // example at -490 for chapter 1.
                mp.footprintMonster[i] = UI("Footprint_" + (i + 1), mapPanel.transform, -490 + 140 * i, -200, 50, 50);
            }
            Add<HelperMapMarker>(UI("MapMarkerHint", mapPanel.transform, 0, 250, 50, 50));
            Button("MapClose", mapPanel.transform, 600, 320, tm.DisableDelayed, 60, 60);
            // The map panel starts hidden; the show-map button and TimeMachineUI hold the
            // references needed to open it.
            mapPanel.SetActive(false);
            var showMap = Button("ShowMapButton", canvas, 1210, 650, null, 100, 100).gameObject;
            var mbh = Add<MapButtonHelper>(showMap, h => { h.tmUI = tm; h.pcc = pcc; h.animator = Anim(showMap); });
            showMap.GetComponent<Button>().onClick.AddPersistentListener(mbh.OnClickWithDelay);
            tm.showMapButton = showMap;
            tm.helperMapButton = UI("MapHint", showMap.transform, 0, -70, 40, 40);
            Add<HelperMapButton>(tm.helperMapButton);

            // The monster popup, the cut-scene bars and the loading panel.
            var popup = m.monsterPopup = UI("MonsterPopup", canvas, 640, 360, 0, 0);
            var mpm = Add<MonsterPopupManager>(popup);
            var popupButton = UI("MonsterPopupButton", popup.transform, 0, -250, 200, 200);
            Image(popupButton);
            // The tween lives on the popup object but moves the button's rect, which starts hidden
            // just below.
            mpm.buttonTween = Add<EasyTween>(popup, t => t.rectTransform = (RectTransform)popupButton.transform);
            mpm.map = mapPanel;
            mpm.pausePanel = pausePanel;
            popupButton.SetActive(false);

            var bars = UI("CutsceneBars", canvas, 640, 360, 0, 0);
            Add<CutSceneController>(bars, c =>
            {
                // The 410 offset is more than the 360 half-height of the screen, so the bars are
                // placed at or beyond the top and bottom edges.
                c.topBar = (RectTransform)UI("TopBar", bars.transform, 0, 410, 1280, 100).transform;
                c.bottomBar = (RectTransform)UI("BottomBar", bars.transform, 0, -410, 1280, 100).transform;
            });

            var loading = m.loadingPanel = UI("LoadingPanel", canvas, 640, 360, 1280, 720);
            Image(loading);
            mpm.loadingMap = loading;
            pmm.map = mapPanel;
            pmm.loadingScreen = loading;
            // The back button manager gets the map UI and paywall controller, the two other places
            // that handle a back press.
            Add<BackButtonManager>(Obj("BackButtonManager"), b => { b.timeMachineUI = tm; b.paywallCanvasController = pcc; });
            // m.paymentModel must already be set by the caller. It receives both controllers only
            // here, after each exists.
            m.paymentModel.pcc = pcc;
            m.paymentModel.ppc = ppc;
            pcc.ppc = ppc;
        }

        /// <summary>
        /// Both groups are 80 pixels square at the button's centre, stacked on each other. The game
        /// object is returned so it can go into the central widgets list.
        /// </summary>
        static GameObject SoundSwitch(string name, Transform parent, float x, SoundButton.Type type, PausePanelController ppc)
        {
            var b = Button(name, parent, x, 0, null);
            var sb = Add<SoundButton>(b.gameObject, s =>
            {
                s.type = type;
                s.pausePanelController = ppc;
                s.enabledGroup = UI("Enabled", b.transform, 0, 0, 80, 80);
                s.disabledGroup = UI("Disabled", b.transform, 0, 0, 80, 80);
            });
            b.onClick.AddPersistentListener(sb.OnClick);
            return b.gameObject;
        }

        /// <summary>
        /// Types that do not return to a widget pass null for it.
        /// </summary>
        static BackButtonController Back(GameObject panel, BackButtonController.BackType type, GameObject widget, PausePanelController ppc) =>
            Add<BackButtonController>(panel, b => { b.backType = type; b.widgetToOpen = widget; b.pausePanelController = ppc; });

        static void Page(string name, Transform parent, float x, float y, string key)
        {
            // Each page button stores only its key; the header and link colours are the same for
            // every page.
            var b = Button(name, parent, x, y, null);
            var page = Add<ParentalGateMenuButton>(b.gameObject, p =>
            {
                p.pageKey = key;
                p.headerTextColor = Color.white;
                p.headerBackgroudColor = new Color(0.2f, 0.5f, 0.8f);
                p.linkColor = new Color(0.1f, 0.3f, 0.9f);
            });
            b.onClick.AddPersistentListener(page.OpenPage);
        }

        /// <summary>A link button: behind the birth-year gate when one is given, else opened at once.</summary>
        static void Link(string name, Transform parent, float x, float y, AgeTestPanel gate, string url)
        {
            // With a gate, the listener reads link.link when clicked and hands it to the age test
            // panel.
            var b = Button(name, parent, x, y, null);
            var link = Add<OpenLink>(b.gameObject, l => l.link = url);
            if (gate == null) b.onClick.AddPersistentListener(link.Open);
            else b.onClick.AddPersistentListener(() => gate.InitializeAndOpenLink(link.link));
        }

        static void BuildLanguageSelector(GameObject selector, Transform parent)
        {
            var sl = Add<UISelectLanguage>(selector);
            sl.animator = Anim(selector);
            sl.icon = UI("Icon", selector.transform, 0, 0, 60, 60);
            sl.selectedButton = Text("SelectedLanguage", selector.transform, 0, -60);
            selector.GetComponent<Button>().onClick.AddPersistentListener(sl.OnClick);
            sl.languageButtons = new UILanguageButton[7];
            for (int i = 0; i < 7; i++)
            {
                // Seven buttons, each 40 high, are stacked 44 apart from y 70, leaving a 4-pixel
                // gap. The first sits at 70 and the seventh at 70 + 44 × 6 = 334.
                var b = Button("LanguageButton_" + (i + 1), selector.transform, 0, 70 + 44 * i, null, 160, 40);
                var lb = sl.languageButtons[i] = Add<UILanguageButton>(b.gameObject, l =>
                {
                    l.selectLanguage = sl;
                    l.textNameLanguage = Text("Name", b.transform, 0, 0);
                    l.textHighlightedColor = Color.yellow;
                });
                // Each language button calls its own OnClick and reaches the selector through
                // selectLanguage set above.
                b.onClick.AddPersistentListener(lb.OnClick);
            }
        }
    }
}

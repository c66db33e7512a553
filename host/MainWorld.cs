/*
 * Builds the Main Scene's lasting objects in code. BuildManagers makes a Managers object holding
 * the game's manager components, plus music, ambience, clouds and a pool of three birds.
 * BuildCameraAndArtie makes the main camera and Artie, with his animator layers, speech bubbles,
 * destination marker and clip events. BuildDrawingRig makes the drawing camera, canvases, tutorial
 * arrows and crystal map. Every object comes from the Kit helpers, which set up each component as
 * it is added. MainRefs carries manager references between build steps, and its Wire method then
 * copies loadingPanel and monsterPopup into the chapter and scene managers. BuildCameraAndArtie
 * must run before BuildDrawingRig, which finds the main camera by its tag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    /// <summary>References that one part of the Main Scene hands to another.</summary>
    class MainRefs
    {
        /// <summary>
        /// BuildManagers fills paymentModel, chapters, sceneManager and crossScene.
        /// </summary>
        public PaymentModelManager paymentModel;
        public ChapterManager chapters;
        public GameObject monsterPopup, loadingPanel;
        public GameSceneManager sceneManager;
        public CrossSceneObjectManager crossScene;

        /// <summary>
        /// Copies the two objects into the managers that use them, so it must run after chapters
        /// and sceneManager are set. Otherwise it throws on a null manager. Any panel or popup
        /// still unset is copied as null.
        /// </summary>
        public void Wire()
        {
            chapters.loadingPanel = loadingPanel;
            sceneManager.monsterPopup = monsterPopup;
        }
    }

    public static partial class Scenes
    {
        /// <summary>Every shape id the placeholder chapters hold: their crystals show on the map.</summary>
        public static readonly int[] ShapeIds = { 101, 102, 201, 301, 302, 401, 501, 601, 602, 701, 702, 703, 801, 802, 803, 901 };

        /// <summary>
        /// Every component's settings run inside Add before the next line. So Chapters[0] is read
        /// at once and throws if Chapters is empty. The scene manager gets its own list built from
        /// Chapters.
        /// </summary>
        static void BuildManagers(MainRefs m)
        {
            var managers = Obj("Managers");
            Add<SaveLoadManager>(managers);
            // The fixed build type Freemium_Android_v1 is one of the build types BuildPaywall
            // lists for PayWallController.
            m.paymentModel = Add<PaymentModelManager>(managers, p => p.currentBuildType = BuildType.Freemium_Android_v1);
            m.chapters = Add<ChapterManager>(managers, c => c.StartChapter = Chapters[0]);
            m.sceneManager = Add<GameSceneManager>(managers, g => g.chapterSceneNames = Chapters.ToList());
            m.crossScene = Add<CrossSceneObjectManager>(managers);
            Add<Purchaser>(managers);
            Add<UnityAnalyticsManager>(managers);
            Add<Analytics_FirstTimeLogIn>(managers);
            Add<FlowerManager>(managers);

            // Music and ambience each get their sources from Tracks, but only the ambience
            // controller is passed to Clips.
            var music = Add<BackgroundMusicController>(Obj("Music"), c => c.audioSources = Tracks("music", false));
            var ambience = Add<BackgroundAmbienceController>(Obj("Ambience"), c => c.audioSources = Tracks("ambience", true));
            Clips(ambience);

            // The two clouds are inactive templates from Prefab, each holding a sprite, and both
            // go to the one CloudController.
            var cloud1 = Prefab("Cloud1");
            Sprite(cloud1, "cloud1");
            var cloud2 = Prefab("Cloud2");
            Sprite(cloud2, "cloud2");
            Add<CloudController>(Obj("Clouds"), c => { c.cloudPrefab1 = cloud1; c.cloudPrefab2 = cloud2; });

            var birds = Obj("Birds");
            var bac = Add<BirdAIController>(birds);
            // Each of the three birds is a child of Birds. It is added to the controller's spawn
            // list and then deactivated, so all three start hidden.
            for (int i = 0; i < 3; i++)
            {
                var bird = Obj("Bird" + (i + 1), birds.transform);
                // The animator is added to the same bird object that becomes birdRoot.
                var ai = Add<BirdAI>(bird, b => { b.animator = Anim(bird); b.birdRoot = bird; });
                Clips(ai);
                bac.birdsAvailableToSpawn.Add(ai);
                bird.SetActive(false);
            }
        }

        static void BuildCameraAndArtie(MainRefs m)
        {
            // The MainCamera tag is what BuildDrawingRig's FindGameObjectWithTag looks up.
            var cam = Obj("Main Camera", null, 0, 0, "MainCamera");
            cam.transform.localPosition = new Vector3(-10, 13, -10);
            var camera = Add<Camera>(cam, c => c.orthographicSize = 20);
            Add<ArtieCameraController>(cam, c =>
            {
                c.playerCamera = camera;
                c.overlaySR = Sprite(Obj("Overlay", cam.transform), "overlay");
                // Both materials have no shader and carry only a name.
                c.backgroundMaterial = new Material((Shader)null) { name = "background" };
                c.backgroundMaterialTreesHills = new Material((Shader)null) { name = "treesHills" };
                // The free-move bounds, (20,8) to (50,32), contain the standard bounds, (25,8) to
                // (46,32): 5 units wider on the left and 4 on the right, with the same height.
                c.bottomLeftStandard = new Vector2(25, 8);
                c.topRightStandard = new Vector2(46, 32);
                c.bottomLeftFreeMove = new Vector2(20, 8);
                c.topRightFreeMove = new Vector2(50, 32);
            });

            // Artie is built left of the first chapter, clear of its triggers; the first load puts him at the chapter's marker.
            var artie = Obj("Artie", null, -10, 0);
            // Motor and image are siblings under the Artie root. Physics (mass 100, radius-1
            // circle) lives on the motor, one unit up, while the image gets the motor's transform
            // through ArtieImageController.
            var motor = Obj("ArtieMotor", artie.transform, 0, 1, "Player");
            var rb = Add<Rigidbody2D>(motor, r => r.mass = 100);
            Add<CircleCollider2D>(motor, c => c.radius = 1);
            var image = Obj("ArtieImage", artie.transform);
            Sprite(image, "artie");
            var controller = new RuntimeAnimatorController();
            var list = new ArtieAnimationStateList();
            // Reflection fills every public field of the state list with a state named "artie_"
            // plus the field name. Each state goes on layer 1 or layer 0. Because && binds before
            // ||, a walk field with Umbrella in its name goes to layer 0, while a run field goes
            // to layer 1 even if it contains Umbrella. idleFeet also goes to layer 1.
            foreach (var f in typeof(ArtieAnimationStateList).GetFields())
            {
                string state = "artie_" + f.Name;
                f.SetValue(list, new ArtieAnimationState { animationName = state });
                bool legs = f.Name.StartsWith("walk") && !f.Name.Contains("Umbrella") || f.Name.StartsWith("run") || f.Name == "idleFeet";
                controller.State(legs ? 1 : 0, state);
            }
            // Layer 2 holds three states that are not fields of the list.
            controller.State(2, "artie_rainL", "artie_rainR", "artie_monsterReact");
            var animator = Anim(image, controller);
            Add<ArtieAnimationEventHelper>(image, h => h.animator = animator);
            var imageController = Add<ArtieImageController>(image, i => i.motor = motor.transform);

            var amc = Add<ArtieMotorController>(motor, a =>
            {
                a.rb2D = rb;
                a.artie = imageController;
                a.artieAnimationRoot = image;
                // The umbrella hand and crystal marker are children of the image at fixed offsets,
                // so they move with it.
                a.umbrellaHandPosistion = Obj("HandUmbrella", image.transform, 0.8f, 0.5f).transform;
                a.crystalMarker = Obj("CrystalMarker", image.transform, 0, 3).transform;
            });
            // The list handed over here was filled by the reflection loop above.
            Add<ArtieAnimationController>(motor, a => { a.artieAnimator = animator; a.animationList = list; });
            Add<ArtieInputController>(motor);
            Add<PlayerPosition>(motor, p => p.initiallyActive = true);
            // Each bubble is wired by Bubble so that a tap calls this controller's OnClick.
            var sbc = Add<SpeechBubbleController>(motor);
            sbc.animatorDraw = Bubble("BubbleDraw", image.transform, sbc);
            sbc.animatorRedraw = Bubble("BubbleRedraw", image.transform, sbc);
            sbc.animatorPaywall = Bubble("BubblePaywall", image.transform, sbc);

            // The marker hangs under the Artie root, not the motor. Its image starts inactive.
            var marker = Obj("DestinationMarker", artie.transform);
            var dmc = Add<DestinationMarkerController>(marker);
            var markerImage = Obj("Marker", marker.transform);
            Sprite(markerImage, "marker");
            dmc.animator = Anim(markerImage);
            markerImage.SetActive(false);
            amc.destinationMarker = marker;

            // Clip events the jobs go on with (the engine takes them from the clips).
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0f, "PlayPencilMusic");
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0.3f, "BreakStone");
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0.3f, "DisableGodRay");
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0.6f, "DisableWorldPencil");
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0.95f, "FinishStonePull");
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0.95f, "SetPencilOut");
            Animator.RegisterEvent("ArtieImage", list.pencilPull.animationName, 0.95f, "StopPlayPencilMusic");
            Animator.RegisterEvent("ArtieImage", list.wallBump.animationName, 0.9f, "EndHeadBump");
            // All three celebrate states end with FinishedCelebrate at time 1.
            foreach (var celebrate in new[] { list.celebrateR, list.celebrateRDrawingEnd, list.celebrateHoldRDrawingEnd })
                Animator.RegisterEvent("ArtieImage", celebrate.animationName, 1f, "FinishedCelebrate");
        }

        /// <summary>One of Artie's speech bubbles: a tap on it is his bubble's click.</summary>
        static Animator Bubble(string name, Transform parent, SpeechBubbleController sbc)
        {
            // The bubble sits 4 units above the image with a 3×3 trigger box. It starts at zero
            // scale, so it shows nothing until something scales it up.
            var g = Obj(name, parent, 0, 4);
            Sprite(g, name);
            Box(g, 3, 3, true);
            var tap = Add<HedgehogTeam.EasyTouch.QuickTap>(g);
            tap.onTap.AddPersistentListener(sbc.OnClick);
            Add<EnvironmentColliderRegister>(g);
            var animator = Anim(g);
            Add<BubbleClip>(g);
            g.transform.localScale = Vector3.zero;
            return animator;
        }

        static void BuildDrawingRig(MainRefs m)
        {
            var camGo = Obj("DrawingCamera");
            // The drawing camera sits 1000 units above the world. Its depth of 1 makes it render
            // after cameras of lower depth.
            camGo.transform.localPosition = new Vector3(0, 1000, -1);
            var drawingCamera = Add<Camera>(camGo, c => { c.orthographicSize = 5; c.depth = 1; });

            // The four panels are zero-size rects at the canvas origin, used as parents for the
            // drawing, customizing, overlay and tutorial UI.
            var canvas = Canvas("DrawingUI", 1).transform;
            var drawingCanvas = UI("DrawingCanvas", canvas, 0, 0, 0, 0);
            var customizingCanvas = UI("CustomizingCanvas", canvas, 0, 0, 0, 0);
            var overlay = UI("ArtieOverlayPanel", canvas, 0, 0, 0, 0);
            var tutorialCanvas = UI("TutorialCanvas", canvas, 0, 0, 0, 0);

            var rig = Obj("DrawingRig");
            // The dot template holds circle and ring sprites plus an Anim child whose DotAnim
            // points back at the dot.
            var dotPrefab = Prefab("DrawingDot");
            var dot = Add<DrawingDot>(dotPrefab);
            dot.circle = Sprite(Obj("Circle", dotPrefab.transform), "dot");
            dot.circumference = Sprite(Obj("Circumference", dotPrefab.transform), "dotRing");
            var dotAnim = Obj("Anim", dotPrefab.transform);
            dot.dotAnimator = Anim(dotAnim);
            Add<DotAnim>(dotAnim, d => d.drawingDot = dot);

            var dm = Add<DrawingManager>(rig, d =>
            {
                d.drawingCamera = drawingCamera;
                // The lookup happens while the rig is built, so the field is null if no
                // MainCamera-tagged object with a Camera exists yet.
                d.mainCamera = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
                d.dotPrefab = dotPrefab;
                d.fx01 = LineFx("FX01", rig.transform);
                d.fx02 = LineFx("FX02", rig.transform);
                d.drawingCanvas = drawingCanvas;
                d.customizingCanvas = customizingCanvas;
                d.artieOverlayPanel = overlay;
                d.tutorialCanvas = tutorialCanvas;
                d.drawingTutorialActivated = true;
                d.customizingTutorialActivated = true;
            });
            // In the 1280×720 layout, (70,650) and (1210,650) put the exit and finish buttons near
            // the top-left and top-right corners. Each button's animator is handed to the
            // DrawingManager.
            var exit = Button("ExitButton", drawingCanvas.transform, 70, 650, dm.OnClickExitDrawButton, 100, 100).gameObject;
            dm.finishDrawingButtonAnimator = Anim(exit);
            Add<DrawingExitButton>(exit);
            var finish = Button("FinishButton", customizingCanvas.transform, 1210, 650, dm.OnClickFinishCustomizing, 100, 100).gameObject;
            dm.finishCustomizationButtonAnimator = Anim(finish);
            Add<CustomizingBackButton>(finish);

            var input = Add<DrawingInputController>(rig);
            Clips(input);
            Add<AudioSource>(rig);
            Add<AudioSourceController>(rig);
            Add<CustomizeInputController>(rig);
            Add<SwipeLineManager>(rig, s => s.lineRenderer = Add<LineRenderer>(Obj("SwipeLine", rig.transform)));
            Add<ShapeManager>(rig);

            var tc = Add<TutorialController>(rig);
            // Arrows returns the GameObject, and the callback stores its two arrow images on the
            // component.
            tc.arrowHelperHorizontal = Arrows<ArrowHelper>("ArrowHelperH", tutorialCanvas.transform, (a, i) => a.images = i);
            tc.arrowHelperVertical = Arrows<ArrowHelper>("ArrowHelperV", tutorialCanvas.transform, (a, i) => a.images = i);
            tc.arrowTutorialHorizontal = Arrows<ArrowTutorial>("ArrowTutorialH", tutorialCanvas.transform, (a, i) => a.images = i);
            tc.arrowTutorialVertical = Arrows<ArrowTutorial>("ArrowTutorialV", tutorialCanvas.transform, (a, i) => a.images = i);
            var hand = Obj("HelperHand", rig.transform);
            tc.helperHand = Add<HelperHand>(hand, h =>
            {
                h.sprite = Sprite(Obj("HandSprite", hand.transform), "hand");
                // GetComponent is needed because the tutorial fields hold GameObjects, not
                // ArrowTutorial components.
                h.arrowTutorialHorizontal = tc.arrowTutorialHorizontal.GetComponent<ArrowTutorial>();
                h.arrowTutorialVertical = tc.arrowTutorialVertical.GetComponent<ArrowTutorial>();
                h.tutorialController = tc;
                // The curve rises from 0 to 1 at the midpoint and falls back to 0 at the end.
                h.repositionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            });

            // The crystal map: one piece a drawable shape.
            var crystals = UI("CrystalMap", Canvas("CrystalCanvas", 2).transform, 1210, 540, 100, 100);
            var cmc = Add<CrystalMainController>(crystals);
            // Each id in ShapeIds gets one 20×20 piece at the map's center, so adding an id adds a
            // piece. The crystal canvas's sorting order of 2 is above the drawing canvas's 1.
            foreach (int id in ShapeIds)
                cmc.crystalPieces.Add(new CrystalPiece { shapeID = id, crystalPiece = UI("Piece" + id, crystals.transform, 0, 0, 20, 20) });
        }

        /// <summary>
        /// The callback receives the new component and its images, because Add&lt;T&gt; cannot know
        /// which field of T holds them. The two arrows sit 40 pixels either side of the group's
        /// center and do not take raycasts.
        /// </summary>
        static GameObject Arrows<T>(string name, Transform parent, System.Action<T, Image[]> set) where T : Component
        {
            var g = UI(name, parent, 640, 360, 200, 60);
            var images = new[] { Image(UI("Arrow1", g.transform, -40, 0, 40, 40), false), Image(UI("Arrow2", g.transform, 40, 0, 40, 40), false) };
            set(Add<T>(g), images);
            return g;
        }

        /// <summary>
        /// The local Part function adds a renderer before each ParticleSystem on its own child.
        /// That gives the rectangle, triangle and circle effects three separate systems.
        /// </summary>
        static LineCompletedFX LineFx(string name, Transform parent)
        {
            var g = Obj(name, parent);
            ParticleSystem Part(string n)
            {
                var p = Obj(n, g.transform);
                Add<ParticleSystemRenderer>(p);
                return Add<ParticleSystem>(p);
            }
            return Add<LineCompletedFX>(g, f => { f.fxRectangle = Part("Rect"); f.fxTriangle = Part("Tri"); f.fxCircle = Part("Circle"); });
        }
    }
}

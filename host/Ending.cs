using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"09 - City": the lamp in the chapter's zone, the door that starts the ending, and the
        /// final scene: the pilot's helicopter and its laser machine, drawn from the pilot's and the
        /// butterfly's bubbles, the monster, the city and mountains that scroll during the flight, the
        /// fireworks, the crowd and the end butterflies.</summary>
        static void BuildCity(Transform chapter, ChapterController cc)
        {
            cc.zoomZone = Zone(chapter, Drawable(chapter, cc, "Lamp shapes", 901, 15, 3, ShapeManager.ShapeTypes.RECTANGLE), 15);

            // The final scene's animator plays the ending's clips; PlayAnimator receives their events.
            var scene = Obj("FinalScene", chapter, 44, 0);
            var main = Anim(scene, new RuntimeAnimatorController().Once("ArtieEnterBuilding", "Helicopter", "Ending", "EndingHeliDescend"));
            var pa = Add<PlayAnimator>(scene);
            var artie = Actor("EndArtie", scene.transform, -4, 2);
            var pilot = Actor("EndPilot", scene.transform, -1, 2);
            var butterfly = Actor("FlyingButterfly", scene.transform, 6, 7);
            var heli = EndDrawable(scene.transform, cc, "Helicopter shapes", 1401, 4, 6, 4, ShapeManager.ShapeTypes.RECTANGLE);
            var machine = Obj("Machine", heli.transform, 0, -3);
            Sprite(machine, "crystal machine");
            var crystal = Obj("Crystal", machine.transform, 0, -0.5f);
            Sprite(crystal, "machine crystal");
            var laser = EndDrawable(machine.transform, cc, "Laser shapes", 1501, 0, -1.5f, 2, ShapeManager.ShapeTypes.RIGHT_TRIANGLE);
            laser.pa = pa;
            var pilotSBC = EndBubble(pilot, "PilotBubble", heli);
            var butterflySBC = EndBubble(butterfly, "ButterflyBubble", laser);
            // Wakes only when the laser's drawing first shows its drawn look, so that only leaving that
            // drawing early resumes the flight.
            laser.objectAfterBeDrawn.SetActive(false);
            Add<EndSceneResumeFromDrawHelper>(Obj("ResumeHelper", laser.objectAfterBeDrawn.transform), h => { h.pa = pa; h.sbc = butterflySBC; });

            var monster = Actor("EndMonster", chapter, 20, 3);
            var run = Add<AudioSource>(monster.gameObject, a => { a.clip = Clip("monster run"); a.loop = true; a.volume = 1; });

            // Three blocks the looper scrolls round during the flight; the art's width tells it when one is
            // off screen. The door is in the middle one.
            var city = Obj("CityBlocks", chapter);
            var blocks = new List<CityBlock>();
            for (int i = 0; i < 3; i++)
            {
                var block = Obj("CityBlock" + i, city.transform, 1 + 39 * i, 0);
                Sprite(Obj("BlockArt" + i, block.transform, 0, 10), "city block").transform.localScale = new Vector3(38, 20, 1);
                blocks.Add(new CityBlock { cityBlockTransform = block.transform });
            }
            for (int i = 0; i < 3; i++) blocks[i].previousCityBlock = blocks[(i + 2) % 3].cityBlockTransform;
            var cbl = Add<CityBlockLooper>(city, l =>
            {
                l.cityBlocks = blocks;
                l.sr = blocks[0].cityBlockTransform.GetChild(0).GetComponent<SpriteRenderer>();
                l.mainAnimator = main;
            });

            var door = Obj("CityBlockDoor", blocks[1].cityBlockTransform, 0, 4);
            Box(door, 4, 8, true);
            heli.dc = Add<DoorController>(door, d =>
            {
                d.animatorDoors = Anim(door, new RuntimeAnimatorController().Once("CityBlockDoorOpen", "CityBlockDoorClose"));
                d.animatorFinalScene = main;
                d.leftDoor = Sprite(Obj("LeftDoor", door.transform, -0.75f, 0), "door left");
                d.rightDoor = Sprite(Obj("RightDoor", door.transform, 0.75f, 0), "door right");
                d.cameraTransformToFollow = Obj("CameraTarget", chapter, 44, 13).transform;
                d.pilot = pilot.gameObject;
                d.artie = artie.gameObject;
            });

            var mountains = Obj("Mountains", chapter, 44, 10);
            for (int i = 0; i < 3; i++) Sprite(Obj("M" + i, mountains.transform, 40 * (i - 1), 0), "mountain");
            Add<MountainScroller>(mountains, m => m.mountains = new List<Transform> { mountains.transform });
            var fireworks = Obj("Fireworks", chapter, 44, 25);
            for (int i = 0; i < 6; i++)
            {
                var firework = Obj("Firework" + i, fireworks.transform, 5 * i - 12.5f, 0);
                Add<ParticleSystemRenderer>(firework);
                Add<ParticleSystem>(firework, p => { p.loop = false; p.duration = 2; });
            }
            Add<FireworkController>(fireworks, f => f.fireworksParent = fireworks.transform);

            pa.mainAnimator = main;
            pa.animatorArtie = artie;
            pa.animatorPilot = pilot;
            pa.animatorMonster = monster;
            pa.animatorCrystalMachine = Anim(machine);
            pa.animatorCrystal = Anim(crystal);
            pa.animatorCrystal.enabled = false;
            pa.cbl = cbl;
            pa.butterflySBC = butterflySBC;
            pa.machineTransform = machine.transform;
            pa.cutSceneColour = new Color(0.95f, 0.6f, 0.4f);
            pa.asu = Add<AudioStartUp>(heli.gameObject, a =>
            {
                a.attachedShape = heli;
                a.clipStart = Clip("helicopter start");
                a.clipLoop = Clip("helicopter loop", 2);
                a.volumeLevel = 1;
            });
            pa.sac = Add<StaticAudioController>(monster.gameObject, s => s.attachedSource = run);
            pa.pilotSBC = pilotSBC;

            // Switched on by the descent's clip: they celebrate and fly from their Start.
            var crowd = Actor("Crowd", scene.transform, 0, 1);
            Add<CrowdCelebrate>(crowd.gameObject, c => c.animator = crowd);
            var cheering = new List<GameObject> { crowd.gameObject };
            for (int i = 0; i < 3; i++)
            {
                var b = Actor("EndButterfly" + i, scene.transform, 4 * i - 4, 9);
                Add<EndButterfly>(b.gameObject);
                cheering.Add(b.gameObject);
            }
            foreach (var g in cheering) g.SetActive(false);
            Add<SwitchOnClip>(scene, s => { s.state = "EndingHeliDescend"; s.objects = cheering.ToArray(); });

            RegisterEndingEvents();
        }

        /// <summary>A character of the final scene: its art and its animator.</summary>
        static Animator Actor(string name, Transform parent, float x, float y)
        {
            var g = Obj(name, parent, x, y);
            Sprite(g, name);
            return Anim(g);
        }

        /// <summary>A drawing of the ending: shown in its look before drawing, with no crystal, and left
        /// out of the chapter's list (once all its shapes are drawn a chapter leaves the cut scene).</summary>
        static ShapesObjectData EndDrawable(Transform parent, ChapterController cc, string name, int id, float x, float y, float size, ShapeManager.ShapeTypes type)
        {
            var sod = Drawable(parent, cc, name, id, x, size, type, y);
            cc.shapes.Remove(sod);
            Object.DestroyImmediate(sod.attachedCrystal.gameObject);
            sod.attachedCrystal = null;
            sod.hasStateBefore = true;
            sod.inEndScene = true;
            sod.objectBeforeBeDrawn = Obj("Before", sod.transform);
            Sprite(sod.objectBeforeBeDrawn, name + " before");
            return sod;
        }

        /// <summary>A character's own speech bubble, raised by the final scene's events: a tap on it starts the drawing.</summary>
        static SpeechBubbleController EndBubble(Animator character, string name, ShapesObjectData sod)
        {
            var sbc = Add<SpeechBubbleController>(character.gameObject, b => b.connectedShape = sod);
            sbc.animatorDraw = Bubble(name, character.transform, sbc);
            sbc.onClick.AddPersistentListener(sod.StartDrawMode);
            return sbc;
        }

        /// <summary>The clip events of the ending (the engine takes them from the clips), in seconds of
        /// each clip played once; the monster's run loops and pauses the flight each time round.</summary>
        static void RegisterEndingEvents()
        {
            void On(string obj, string state, float time, string method, object arg = null) => Animator.RegisterEvent(obj, state, time, method, arg);
            void Scene(string state, float time, string method, object arg = null) => On("FinalScene", state, time, method, arg);

            On("CityBlockDoor", "CityBlockDoorOpen", 1f, "PlayPanUp");
            On("CityBlockDoor", "CityBlockDoorOpen", 2f, "CloseDoor");

            Scene("ArtieEnterBuilding", 0.2f, "ActivateCutSceneBars");
            Scene("ArtieEnterBuilding", 0.3f, "PlayAnimArtie", "EnterBuilding");
            Scene("ArtieEnterBuilding", 1.5f, "PlayAnimPilot", "Wave");
            Scene("ArtieEnterBuilding", 1.8f, "SetZooming", 15f);
            Scene("ArtieEnterBuilding", 2f, "ActivatePilotBubble");

            Scene("Helicopter", 0.2f, "IncreaseHeliSpeed");
            Scene("Helicopter", 0.3f, "PlaySkyAmbientMusic");
            Scene("Helicopter", 0.3f, "PlayChaseMusic");
            Scene("Helicopter", 0.5f, "ScreenShakeLong", 2);
            Scene("Helicopter", 0.6f, "SetCutSceneColourOn");
            Scene("Helicopter", 0.8f, "SetZooming", 24f);
            Scene("Helicopter", 1f, "StartCityLoop");
            Scene("Helicopter", 1f, "StartMountainLoop");
            Scene("Helicopter", 1f, "SetCloudsMoving");
            Scene("Helicopter", 2f, "PlayAnimMonster", "Appear");
            Scene("Helicopter", 2f, "PlayMonsterRoar");
            Scene("Helicopter", 2f, "ScreenShake", 3);
            Scene("Helicopter", 2.5f, "StartMonsterRunSound");
            Scene("Helicopter", 3f, "PlayRun");

            Scene("MonsterRunLoop", 0.1f, "PlayAnimMonster", "Run");
            Scene("MonsterRunLoop", 0.5f, "PauseMainAnimation");
            Scene("MonsterRunLoop", 0.5f, "StartSpeechBubbleTimer");

            Scene("Ending", 0.2f, "PlayAnimCrystalMachine", "Fire");
            Scene("Ending", 0.3f, "PlayLaserSound");
            Scene("Ending", 0.4f, "PlayCrystalColourLoop");
            Scene("Ending", 1f, "PlayMonsterReact");
            Scene("Ending", 1f, "PlayAnimMonster", "Hit");
            Scene("Ending", 1f, "ScreenShakeLong", 3);
            Scene("Ending", 1.5f, "PlayMonsterLift");
            Scene("Ending", 2f, "StopMonsterRunSound");
            Scene("Ending", 2.5f, "KillClouds");
            Scene("Ending", 3f, "StopCityLoop");

            Scene("EndingHeliDescend", 0.2f, "DecreaseHeliSpeed");
            Scene("EndingHeliDescend", 0.2f, "StopMountainLoop");
            Scene("EndingHeliDescend", 0.4f, "SetCloudsNormal");
            Scene("EndingHeliDescend", 0.6f, "SetCutSceneColourOff");
            Scene("EndingHeliDescend", 1f, "StopSkyAmbientMusic");
            Scene("EndingHeliDescend", 1f, "PlayFinaleMusic");
            Scene("EndingHeliDescend", 1.5f, "SetZooming", 20f);
            Scene("EndingHeliDescend", 2f, "PlayFireworks");
            Scene("EndingHeliDescend", 2f, "PlayButterflyWings");
        }
    }
}

/*
 * Builds the two carried objects, a dog and a car, as templates registered with the main scene's
 * cross-scene manager. Both builders make their image through Drawable, which lists every object
 * on a ChapterController. A throwaway controller is therefore made first and destroyed once both
 * templates exist. Each template pairs a physics body with a drawable image set to follow it, and
 * hangs a CrossSceneShapeReloadHelper on the image holding the parts needed to restore it.
 */
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The carried objects' templates in the Main Scene, for CrossSceneObjectManager.</summary>
        static void BuildCrossScenePrefabs(MainRefs m)
        {
            // The templates' drawables are listed in no chapter until a spawner hands them on.
            var unlisted = Add<ChapterController>(Prefab("UnlistedShapes"));
            // The dog has saved position 5 and is free to move; the car has 4 and is fixed in
            // place.
            m.crossScene.crossSceneObjects.Add(new CrossSceneObject
            {
                objectPrefab = DogPrefab(unlisted), objectType = CrossSceneObjectType.Dog, savedScenePosition = 5, fixedInPlace = false
            });
            m.crossScene.crossSceneObjects.Add(new CrossSceneObject
            {
                objectPrefab = CarPrefab(unlisted), objectType = CrossSceneObjectType.Car, savedScenePosition = 4, fixedInPlace = true
            });
            // The controller is destroyed only after both prefabs are built, since each Drawable
            // call appends to its shapes list.
            Object.DestroyImmediate(unlisted.gameObject);
            RegisterSceneryEvents();
        }

        /// <summary>The dog: a rolling body that follows Artie, and its drawable image on top of it.</summary>
        static GameObject DogPrefab(ChapterController unlisted)
        {
            var root = Prefab("Dog");
            // The body's circle has radius 0.5 and is centred 0.5 up, so its bottom rests at the
            // root's origin.
            var body = Obj("DogBody", root.transform, 0, 0.5f, "dog");
            Add<Rigidbody2D>(body, r => r.mass = 20);
            Add<CircleCollider2D>(body, c => c.radius = 0.5f);

            // The image is a size 2 drawable placed 2 up as a sibling of the body, not a child.
            // Its image controller is given the body as motor with a 1.5 upward offset.
            var sod = Drawable(root.transform, unlisted, "Dog shapes", 501, 0, 2, ShapeManager.ShapeTypes.RECTANGLE, 2);
            sod.isDog = true;
            sod.hasAnimation = true;
            var image = sod.gameObject;
            var animator = image.GetComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "dog", defaultState = "idle" };
            // The animator starts disabled, and so does the follower controller below.
            animator.enabled = false;
            Add<DogEventHelper>(image);
            var aic = Add<ArtieImageController>(image, a => { a.motor = body.transform; a.offset = new Vector3(0, 1.5f, 0); a.enabled = false; });
            var dc = Add<DogController>(body, d => d.animator = animator);
            // This EnvironmentItemController was added by Drawable; marking it AI-driven hands its
            // behaviour to the DogController.
            var eic = image.GetComponent<EnvironmentItemController>();
            eic.AIDriven = true;
            eic.AIController = dc;
            TapOnDrawn(sod);
            // On the image, built after the body: its Start must follow DogController's, which restricts the dog.
            Add<CrossSceneShapeReloadHelper>(image, h =>
            {
                h.sod = sod;
                h.type = CrossSceneObjectType.Dog;
                h.dc = dc;
                h.aic = aic;
                h.animator = animator;
            });

            // A bark calls PlayBark1 at 0.2 s, then EndBark and ActivateDog at 1 s; tada also
            // calls ActivateDog at 1 s.
            Animator.RegisterEvent(image.name, "bark", 0.2f, "PlayBark1");
            Animator.RegisterEvent(image.name, "bark", 1f, "EndBark");
            Animator.RegisterEvent(image.name, "tada", 1f, "ActivateDog");
            Animator.RegisterEvent(image.name, "bark", 1f, "ActivateDog");
            // A reloaded drawn dog starts in its default state: only this sets it going again.
            Animator.RegisterEvent(image.name, "idle", 1f, "ActivateDog");
            return root;
        }

        /// <summary>The car: a body on two motor-driven wheels with Artie's seat, and its drawable image.</summary>
        static GameObject CarPrefab(ChapterController unlisted)
        {
            var root = Prefab("Car");
            // The 4 by 2 body box sits 1 up.
            var body = Obj("CarBody", root.transform, 0, 1, "car");
            Add<Rigidbody2D>(body, r => r.mass = 10);
            Box(body, 4, 2, true);
            // There are two wheels, back at −1.5 and front at 1.5. Each has its own Rigidbody2D,
            // joined to the body by a WheelJoint2D motor limited to 10000 torque.
            foreach (float x in new[] { -1.5f, 1.5f })
            {
                var wheel = Obj(x < 0 ? "BackWheel" : "FrontWheel", body.transform, x, -0.5f);
                var wheelBody = Add<Rigidbody2D>(wheel);
                Add<CircleCollider2D>(wheel, c => c.radius = 0.5f);
                Add<WheelJoint2D>(body, j => { j.connectedBody = wheelBody; j.useMotor = true; j.motor = new JointMotor2D { maxMotorTorque = 10000 }; });
            }
            var seat = Obj("Seat", body.transform, 0, 1).transform;
            // The car's player position starts inactive, and the driving Artie art starts hidden.
            var carPP = Add<PlayerPosition>(body, p => p.initiallyActive = false);
            var driver = Obj("CarArtie", body.transform, 0, 1.5f);
            Sprite(driver, "artie driving");
            driver.SetActive(false);

            // The image is size 3, placed 2 up. CarImageController is set to follow the body 1
            // above it and starts disabled.
            var sod = Drawable(root.transform, unlisted, "Car shapes", 401, 0, 3, ShapeManager.ShapeTypes.RECTANGLE, 2);
            var cic = Add<CarImageController>(sod.gameObject, c => { c.motor = body.transform; c.offset = new Vector3(0, 1, 0); c.enabled = false; });
            var asu = Add<AudioStartUp>(body, a =>
            {
                a.attachedShape = sod;
                a.clipStart = Clip("car start", 1);
                a.clipLoop = Clip("car engine", 2);
                a.volumeLevel = 1;
            });
            Add<CarController>(body, c =>
            {
                c.carBody = seat;
                c.carPP = carPP;
                c.carArtieAnimationRoot = driver;
                c.carShape = sod;
                c.asu = asu;
            });
            TapOnDrawn(sod);
            // Unlike the dog's, the car's reload helper needs only the image controller.
            Add<CrossSceneShapeReloadHelper>(sod.gameObject, h => { h.sod = sod; h.type = CrossSceneObjectType.Car; h.cic = cic; });
            return root;
        }
    }
}

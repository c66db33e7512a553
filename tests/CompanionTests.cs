using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CompanionTests
    {
        static CrossSceneObject Entry(CrossSceneObjectType type) =>
            CrossSceneObjectManager.instance.crossSceneObjects.Single(o => o.objectType == type);

        [Fact]
        public void TheDrawnDogFollowsArtieStopsNearHimAndWaitsAtTheChaptersLimit()
        {
            using var s = WorldKit.Start(1, false, 203);
            var body = Session.Find("DogBody").transform;
            var dog = body.GetComponent<DogController>();
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.Equal(41, body.position.x, 1);

            // Artie runs off: the dog follows and stops within 5.5 of him once he stands.
            s.Run(WorldKit.Run(true, 3));
            s.Run(WorldKit.WalkTo(58), "wait 6");
            Assert.Equal(58, WorldKit.ArtieX, 1);
            Assert.Contains("0:walk", dog.animator.played);
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.InRange(WorldKit.ArtieX - body.position.x, 0, 5.5f);
            float x = body.position.x;
            s.Run("wait 1");
            Assert.Equal(x, body.position.x, 2);

            // Back into the chapter before: the dog stays at this chapter's left limit.
            s.Run(WorldKit.Run(false, 8), "wait 2");
            Assert.True(WorldKit.ArtieX < 25);
            Assert.Equal("DogLimiterLeft", dog.limit.name);
            Assert.InRange(body.position.x, 31.5f, 33.5f);
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.Equal(2, Entry(CrossSceneObjectType.Dog).curentScenePosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ArtieDrivesTheDrawnCarBothWaysAndGetsOutWhereItParks()
        {
            using var s = WorldKit.Start(3, false, 402);
            var car = Session.Find("CarBody").transform;
            var engine = car.GetComponents<AudioSource>();
            Assert.Equal(102, car.position.x, 1);
            Assert.All(engine, a => Assert.True(a.isPlaying));

            // He walks into it and sits at the wheel.
            s.Run("tap 900 150", "wait 3");
            Assert.True(ArtieMotorController.instance.setCarMode);
            Assert.Same(car, PlayerPosition.playerTransform);
            Assert.True(Session.Find("CarArtie").activeSelf);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music Road");

            // The left half of the screen drives back, the right half forward, with the engine revving.
            s.Run("hold 300 400 0.3", "wait 0.3");
            Assert.True(car.position.x < 101.5f);
            Assert.Equal(car.position.x, WorldKit.ArtieX, 2);
            s.Run("hold 1000 400 0.8");
            Assert.True(car.position.x > 103);
            Assert.True(engine.Max(a => a.pitch) > 1.2f);

            // At the limit it parks there and lets him out beyond it.
            s.Run("hold 1000 400 1.5", "wait 1");
            Assert.False(ArtieMotorController.instance.setCarMode);
            Assert.Equal(112, car.position.x, 2);
            Assert.Equal(116, WorldKit.ArtieX, 2);
            Assert.Same(ArtieMotorController.instance.transform, PlayerPosition.playerTransform);
            Assert.False(Session.Find("CarArtie").activeSelf);
            Assert.Equal(4, Entry(CrossSceneObjectType.Car).savedScenePosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheDogLeftInTheNextChapterIsThereAndFollowsAfterARestart()
        {
            // Both chapter-1 objects drawn: the pause saves the game.
            using var s = WorldKit.Start(1, false, 101, 102, 203);
            s.Run(WorldKit.Run(true, 10), "wait 4");
            Assert.Equal(3, ChapterManager.instance.currentChapter.id);
            Assert.InRange(Session.Find("DogBody").transform.position.x, 60, 90);
            Assert.Equal(3, Entry(CrossSceneObjectType.Dog).curentScenePosition);
            s.Run("pause", "resume");

            s.Restart();
            s.Run("wait 6");
            Assert.Equal(3, ChapterManager.instance.currentChapter.id);
            var dogs = Object.FindObjectsOfType<DogController>();
            var dog = Assert.Single(dogs);
            Assert.Same(dog.transform.parent.gameObject, Entry(CrossSceneObjectType.Dog).activeGameObject);
            Assert.InRange(dog.transform.position.x, 60, 90);
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.True(dog.canUpdate);
            Assert.True(dog.animator.enabled);

            float x = dog.transform.position.x;
            s.Run(WorldKit.Run(true, 3), "wait 2");
            Assert.True(dog.transform.position.x > x + 3);
            Assert.Empty(Engine.Exceptions);
        }
    }
}

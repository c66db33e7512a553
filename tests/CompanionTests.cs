/*
 * Tests the dog and the car that the player draws, through scripted play. Sessions start from
 * saves naming drawn shapes, and WorldKit and DrawPlay move Artie. The assertions read the
 * controllers' states, positions measured against zone and limiter markers, and the
 * CrossSceneObjectManager entry that records each companion's chapter. Two tests write the save by
 * hand, and one restarts to see what the save brings back.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CompanionTests
    {
        /// <summary>
        /// Fails unless the manager holds exactly one entry of the type.
        /// </summary>
        static CrossSceneObject Entry(CrossSceneObjectType type) =>
            CrossSceneObjectManager.instance.crossSceneObjects.Single(o => o.objectType == type);

        [Fact]
        public void TheDrawnDogFollowsArtieStopsNearHimAndWaitsAtTheChaptersLimit()
        {
            // Chapter index 4 is chapter 5, the position the dog's entry reports below. Shape 501
            // is saved drawn, so the dog starts idle at its zone.
            using var s = Session.ContinuedIn(4, false, Session.Drawn(501));
            var body = Session.Find("DogBody").transform;
            var dog = body.GetComponent<DogController>();
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.Equal(Session.Find("Dog Zone").transform.position.x, body.position.x, 1);

            // Artie runs off and the dog, fallen behind, follows; he stops, and it within 5.5 of him.
            s.Run(WorldKit.Run(true, 4));
            Assert.Equal(DogState.Following, dog.currentState);
            // One unit ahead of where the run stopped; the six-second wait lets the dog catch up
            // and settle.
            float stand = WorldKit.ArtieX + 1;
            s.Run(WorldKit.WalkTo(stand), "wait 6");
            Assert.InRange(WorldKit.ArtieX, stand - 0.35f, stand + 0.35f);
            // Played states are recorded as layer:state, so this is the walk state on layer 0.
            Assert.Contains("0:walk", dog.animator.played);
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.InRange(WorldKit.ArtieX - body.position.x, 0, 5.5f);
            float x = body.position.x;
            s.Run("wait 1");
            Assert.Equal(x, body.position.x, 2);

            // Back into the chapter before: the dog stays at this chapter's left limit.
            s.Run(WorldKit.Run(false, 10), "wait 2");
            // The chapter-6 test places chapter 6 between 5 × Width and 6 × Width, so chapter 5
            // starts at 4 × Width. This puts Artie more than 5 units left of that edge, in chapter
            // 4.
            Assert.True(WorldKit.ArtieX < 4 * Scenes.Width - 5);
            Assert.Equal("DogLimiterLeft", dog.limit.name);
            float limit = dog.limit.position.x;
            Assert.InRange(body.position.x, limit - 0.5f, limit + 1.5f);
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.Equal(5, Entry(CrossSceneObjectType.Dog).curentScenePosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADogMeetingTheMonsterPopupInItsFirstSecondBarksThenFollowsAgain()
        {
            using var s = new Session();
            PlayerPrefs.SetInt("firstTimePauseMenu", 1);
            // Chapters[4] is chapter 5, the dog's chapter; shape 501 is saved beside the game
            // state.
            ES2.Save(new GameState { currentLevel = Scenes.Chapters[4] }, "GameState.artie");
            ES2.Save(Session.Drawn(501)[0], "Shape501.shape");
            // Polls in 0.1 s steps, up to 10 s, for the dog to spawn, then waits only 0.1 s more
            // so the popup comes within the dog's first second.
            for (int i = 0; i < 100 && Object.FindObjectOfType<DogController>() == null; i++) s.Run("wait 0.1");
            var dog = Object.FindObjectOfType<DogController>();
            s.Run("wait 0.1");
            MonsterPopupManager.Instance.ShowMonstePopup();
            // While the popup shows, the dog's updates are paused and it plays its bark.
            Assert.False(dog.canUpdate);
            Assert.Equal("bark", dog.animator.CurrentState());

            s.Run("wait 1.5", WorldKit.Run(true, 4));
            Assert.True(dog.canUpdate);
            Assert.Equal(DogState.Following, dog.currentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ArtieDrivesTheDrawnCarBothWaysAndGetsOutWhereItParks()
        {
            // Chapter index 3 is chapter 4, with shape 401 saved drawn. The car waits at
            // CarSpawner with every engine source playing.
            using var s = Session.ContinuedIn(3, false, Session.Drawn(401));
            var car = Session.Find("CarBody").transform;
            var engine = car.GetComponents<AudioSource>();
            float start = Session.Find("CarSpawner").transform.position.x;
            Assert.Equal(start, car.position.x, 1);
            Assert.All(engine, a => Assert.True(a.isPlaying));

            // He walks into it and sits at the wheel.
            s.Run(WorldKit.Run(true, 7));
            // Artie runs 7 s to the right, then walks back to the spawner's x, which seats him in
            // the car.
            s.Run(WorldKit.WalkTo(start), "wait 4");
            Assert.True(ArtieMotorController.instance.setCarMode);
            Assert.Same(car, PlayerPosition.playerTransform);
            Assert.True(Session.Find("CarArtie").activeSelf);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music Road");

            // The left half of the screen drives back, the right half forward, with the engine revving.
            s.Run("hold 300 400 0.3", "wait 0.3");
            Assert.True(car.position.x < start - 0.5f);
            Assert.Equal(car.position.x, WorldKit.ArtieX, 2);
            s.Run("hold 1000 400 0.8");
            Assert.True(car.position.x > start + 1);
            Assert.True(engine.Max(a => a.pitch) > 1.2f);

            // At the limit it parks there and lets him out beyond it.
            float limit = Session.Find("CarLimiterRight").transform.position.x;
            // 1.5 s more of forward drives the car into CarLimiterRight, where it stops exactly
            // and puts Artie 4 units past it. Half a second later he stands at GroundY + 1.
            s.Run("hold 1000 400 1.5", "wait 1");
            Assert.False(ArtieMotorController.instance.setCarMode);
            Assert.Equal(limit, car.position.x, 2);
            Assert.Equal(limit + 4, WorldKit.ArtieX, 2);
            s.Run("wait 0.5");
            Assert.Equal(Scenes.GroundY + 1, ArtieMotorController.instance.transform.position.y, 2);
            Assert.Same(ArtieMotorController.instance.transform, PlayerPosition.playerTransform);
            Assert.False(Session.Find("CarArtie").activeSelf);
            Assert.Equal(4, Entry(CrossSceneObjectType.Car).savedScenePosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ACarSavedFixedInAnotherChapterIsNotSpawnedAtTheRoadsDrawingPlace()
        {
            using var s = new Session();
            PlayerPrefs.SetInt("firstTimePauseMenu", 1);
            // The save puts the game in chapter 4 (Chapters[3]) and the fixed car in chapter 5.
            var state = new GameState { currentLevel = Scenes.Chapters[3] };
            state.crossSceneObjects.Add(new CrossSceneObject { objectType = CrossSceneObjectType.Car, savedScenePosition = 5, fixedInPlace = true });
            ES2.Save(state, "GameState.artie");
            s.Run("wait 6");
            // No car object is made and the Car Zone holds no shape data, so nothing there stops
            // Artie walking to the zone's x.
            Assert.Null(Entry(CrossSceneObjectType.Car).activeGameObject);
            Assert.Null(Session.Find("Car Zone").GetComponent<ZoomZone>().shapeObjectdata);
            DrawPlay.WalkTo(s, Session.Find("Car Zone").transform.position.x);
            Assert.Equal(Session.Find("Car Zone").transform.position.x, WorldKit.ArtieX, 0);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheDogLeftInTheNextChapterIsThereAndFollowsAfterARestart()
        {
            // Both chapter-1 objects drawn: the pause saves the game.
            using var s = Session.ContinuedIn(4, false, Session.Drawn(101, 102, 501));
            // Twenty seconds of running carries Artie from chapter 5 into chapter 6, and the dog
            // follows into chapter 6's span.
            s.Run(WorldKit.Run(true, 20), "wait 4");
            Assert.Equal(6, ChapterManager.instance.currentChapter.id);
            Assert.InRange(Session.Find("DogBody").transform.position.x, 5 * Scenes.Width, 6 * Scenes.Width);
            Assert.Equal(6, Entry(CrossSceneObjectType.Dog).curentScenePosition);
            s.Run("pause", "resume");

            // After the restart there is exactly one dog. It is the object the entry holds, and it
            // is idle with updates and animator on.
            s.Restart();
            s.Run("wait 6");
            Assert.Equal(6, ChapterManager.instance.currentChapter.id);
            var dogs = Object.FindObjectsOfType<DogController>();
            var dog = Assert.Single(dogs);
            Assert.Same(dog.transform.parent.gameObject, Entry(CrossSceneObjectType.Dog).activeGameObject);
            Assert.InRange(dog.transform.position.x, 5 * Scenes.Width, 6 * Scenes.Width);
            Assert.Equal(DogState.Idle, dog.currentState);
            Assert.True(dog.canUpdate);
            Assert.True(dog.animator.enabled);

            float x = dog.transform.position.x;
            // Moving more than 3 units after a 3 s run shows it follows again.
            s.Run(WorldKit.Run(true, 3), "wait 2");
            Assert.True(dog.transform.position.x > x + 3);
            Assert.Empty(Engine.Exceptions);
        }
    }
}

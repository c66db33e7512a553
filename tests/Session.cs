using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A game started through the host on its own data folder, with what it prints.</summary>
    sealed class Session : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "drawing-game-" + Guid.NewGuid().ToString("N"));
        readonly TextWriter previous = Console.Out;
        readonly StringWriter output = new StringWriter();
        public GameHost Host { get; private set; }

        public Session()
        {
            Console.SetOut(output);
            Host = new GameHost(Data);
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (var c in commands) Assert.True(Host.Run(c), c);
            return output.ToString().Substring(start);
        }

        /// <summary>A new start of the game on the same data folder.</summary>
        public void Restart() => Host = new GameHost(Data);

        /// <summary>Starts a game whose intro was already seen, and waits for the chapters to load.</summary>
        public static Session Continued()
        {
            var s = new Session();
            PlayerPrefs.SetInt("firstTimePauseMenu", 1);
            s.Run("wait 6");
            return s;
        }

        /// <summary>Starts a game whose intro was seen, continued from a save in a chapter (0-based),
        /// with or without the pencil and with these shapes saved, and waits for the chapters to load.</summary>
        public static Session ContinuedIn(int chapter, bool pencil, params ShapesObjectDataSaveFile[] shapes)
        {
            var s = new Session();
            PlayerPrefs.SetInt("firstTimePauseMenu", 1);
            ES2.Save(new GameState { currentLevel = global::Host.Scenes.Chapters[chapter], artieHasPencil = pencil }, "GameState.artie");
            foreach (var shape in shapes) ES2.Save(shape, "Shape" + shape.id + ".shape");
            s.Run("wait 6");
            return s;
        }

        /// <summary>The saves of shapes drawn.</summary>
        public static ShapesObjectDataSaveFile[] Drawn(params int[] ids) =>
            System.Array.ConvertAll(ids, id => new ShapesObjectDataSaveFile { id = id, shapeDrawn = true });

        public static GameObject Find(string name) => GameHost.Find(name);

        public void Dispose()
        {
            Console.SetOut(previous);
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}

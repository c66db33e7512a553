using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    /// <summary>
    /// The game's scenes, built in code from the real classes: the splash (build index 0), the
    /// "Main Scene" (1) with every manager, panel and rig, and the placeholder chapters (2…).
    /// </summary>
    public static partial class Scenes
    {
        public const string Splash = "Splash";
        public const string Main = "Main Scene";
        /// <summary>The chapters, in order; the first is the save default.</summary>
        public static readonly string[] Chapters = { "01 - Stone-Butterfly", "02 - Meadow", "03 - Farm", "04 - Road", "05 - Park", "06 - Rain", "07 - Village", "08 - Hill", "09 - City" };
        /// <summary>Chapter i spans x from i·Width to (i+1)·Width; the ground's top is at GroundY.</summary>
        public const float Width = 60, GroundY = 0;

        public static void Register()
        {
            Engine.RegisterScene(Splash, 0, BuildSplash);
            Engine.RegisterScene(Main, 1, BuildMain);
            for (int i = 0; i < Chapters.Length; i++)
            {
                int index = i;
                Engine.RegisterScene(Chapters[i], i + 2, () => BuildChapter(index));
            }
        }

        static void BuildSplash()
        {
            Add<LoadSceneDelay>(Obj("LoadSceneDelay"));
        }

        static void BuildMain()
        {
            var m = new MainRefs();
            BuildManagers(m);
            BuildPaywall();
            BuildCameraAndArtie(m);
            BuildUI(m);
            BuildDrawingRig(m);
            BuildCrossScenePrefabs(m);
            m.Wire();
        }

        /// <summary>Names every AudioClip field left empty with a blank placeholder clip, as the art is.</summary>
        public static void Clips(object o)
        {
            foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(AudioClip) && f.GetValue(o) == null) f.SetValue(o, Clip(f.Name));
        }

        /// <summary>One music or ambience entry per track type.</summary>
        static List<ArtieAudioSource> Tracks(string kind, bool withCity) =>
            System.Enum.GetValues(typeof(AudioTrackType)).Cast<AudioTrackType>()
                .Where(t => t != AudioTrackType.None && (withCity || t != AudioTrackType.City))
                .Select(t => new ArtieAudioSource
                {
                    trackType = t, audioclip = Clip(kind + " " + t), loopClip = true,
                    restartOnPlay = t == AudioTrackType.Drawing || t == AudioTrackType.Pause || t == AudioTrackType.PencilIntro || t == AudioTrackType.MonsterIntro
                }).ToList();
    }
}

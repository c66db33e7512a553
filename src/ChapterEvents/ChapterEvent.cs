/*
 * Gives chapter events an id, three flags and virtual StartEvent and StopEvent hooks for
 * subclasses. ChapterController matches events to saved configs by that id. LoadEvent and
 * UpdateSavedConfig have empty bodies. ChapterEventConfig holds only the id.
 */
using UnityEngine;

namespace ChapterEvents
{
    public class ChapterEvent : MonoBehaviour
    {
        /// <summary>
        /// Key that ChapterController.LoadChapterState uses to pair this event with a saved
        /// ChapterEventConfig.
        /// </summary>
        public int id;

        public bool isToggle = false;
        public bool runOnce = false;
        public bool isActive = false;

        void Awake()
        {

        }

        public virtual void StartEvent()
        {

        }

        public virtual void StopEvent()
        {

        }

        public void LoadEvent(ChapterEventConfig CEC)
        {

        }

        public void UpdateSavedConfig()
        {

        }
    }

    public class ChapterEventConfig
    {
        public int id;

        public ChapterEventConfig() { }

        public ChapterEventConfig(ChapterEventConfig cec)
        {
            id = cec.id;
        }

        /// <summary>
        /// Builds a config from a live event; the id is the only thing copied.
        /// </summary>
        public ChapterEventConfig(ChapterEvent ce)
        {
            id = ce.id;
        }
    }

}

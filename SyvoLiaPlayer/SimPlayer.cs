/*
 * Reads a recording (.rec) as SimRecorder writes it: a SimRecHeader, EventCounter lists of
 * SimEvent, a byte array of section and graph ID pairs written with SerializationWriter, and the
 * SceneGraph of the layout. The events of all lists are kept in one list for playing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Extensions;
using SyvoLia.Baseclasses;
using SyvoLia.Core;

namespace SyvoLiaPlayer
{
    /// <summary>
    /// A recorded simulation opened for playing.
    /// </summary>
    public class SimPlayer
    {
        /// <summary>
        /// 1 while playing, 0 when paused or stopped, -1 while the window closes.
        /// </summary>
        public int AnimationOn = 0;

        /// <summary>
        /// Slows playing down: the Player waits this many hundred thousand loop turns per event.
        /// </summary>
        public int animDelay = 10;

        /// <summary>
        /// The window that plays the recording.
        /// </summary>
        public MainForm parent;

        private readonly SimRecHeader header;
        private readonly List<SimEvent> events = new List<SimEvent>();
        private readonly SceneGraph layout;

        /// <summary>
        /// Reads the recording; a file that is not one throws an InvalidDataException that says so.
        /// </summary>
        public SimPlayer(string fileName)
        {
            Filename = fileName;
            using (Stream stream = File.OpenRead(fileName))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    header = formatter.Deserialize(stream) as SimRecHeader;
                }
                catch (Exception)
                {
                    header = null;
                }
                if (header == null || header.Marker != "SIMREC")
                    throw new InvalidDataException(string.Format("{0} is not a simulation recording.", fileName));

                for (long i = 0; i < header.EventCounter; i++)
                    events.AddRange((List<SimEvent>)formatter.Deserialize(stream));

                // The section and graph ID pairs; playing finds sections by their own IDs.
                formatter.Deserialize(stream);

                layout = (SceneGraph)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// The name of the recording's file.
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// The recorded layout.
        /// </summary>
        public SceneGraph Layout
        {
            get { return layout; }
        }

        public List<SimEvent> getEvents()
        {
            return events;
        }

        /// <summary>
        /// The start of the recorded run; event times count seconds from it.
        /// </summary>
        public DateTime getStart()
        {
            return header.StartDate;
        }

        /// <summary>
        /// The recording's comment (the model's name) and the time it covers.
        /// </summary>
        public string getInfo()
        {
            return string.Format("{0} {1:yyyy-MM-dd} - {2:yyyy-MM-dd}", header.Comment, header.StartDate, header.EndDate);
        }
    }
}

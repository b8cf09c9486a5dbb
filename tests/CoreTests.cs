/*
 * xUnit facts, each exercising one core type: the settings repository, binary cloning, AsyncTimer,
 * HistoryList, StartStateSettings and EventForward. Small nested classes record what the tested
 * code hands them, or expose a protected call so the test can drive it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Animation;
using PelviNor;
using SyvoLia.Core;
using SyvoLia.Core.Settings;
using Xunit;

namespace SyvoLia.Tests
{
    public class CoreTests
    {
        [Fact]
        public void SettingsRepositoryReadsBackWhatItStoredAndFallsBackToTheDefault()
        {
            // SettingsRepository is configured through static properties, so the test ends by
            // setting the source back to Registry.
            SettingsRepository.Source = SourceType.Registry;
            SettingsRepository.Access = AccessType.User;
            SettingsRepository.Application = "SMAppTests";
            SettingsRepository.Write("Window", "Left", "120");
            Assert.Equal("120", SettingsRepository.Read("Window", "Left", "0"));
            SettingsRepository.Remove("Window", "Left");
            Assert.Equal("0", SettingsRepository.Read("Window", "Left", "0"));
            // With the file source and no INI file present, Read returns the given default.
            SettingsRepository.Source = SourceType.File;    // no INI file
            Assert.Equal("0", SettingsRepository.Read("Window", "Left", "0"));
            SettingsRepository.Source = SourceType.Registry;
        }

        [Serializable]
        class Node { public string Name; public List<Node> Children = new List<Node>(); }

        [Fact]
        public void BinaryCloneIsASeparateEqualDeepCopy()
        {
            Node root = new Node { Name = "root" };
            root.Children.Add(new Node { Name = "child" });
            Node copy = (Node)Cloning.BinaryClone(root);
            Assert.NotSame(root, copy);
            Assert.NotSame(root.Children[0], copy.Children[0]);
            Assert.Equal("child", copy.Children[0].Name);
        }

        class Manager : TimeManager
        {
            /// <summary>
            /// Keeps each second count passed to Trigger, in order.
            /// </summary>
            public List<int> Seconds = new List<int>();
            public void Trigger(int seconds) { Seconds.Add(seconds); }
            public void Release() { }
        }

        class TickingTimer : AsyncTimer
        {
            public TickingTimer(int interval, TimeManager manager) : base(interval, manager) { }
            /// <summary>
            /// Calls FireTimer directly, so the test drives the ticks instead of real time.
            /// </summary>
            public void Tick() { FireTimer(this, EventArgs.Empty); }
        }

        [Fact]
        public void AsyncTimerTurnsTicksIntoWholeSimulatedSeconds()
        {
            Manager manager = new Manager();
            TickingTimer timer = new TickingTimer(1000, manager);
            // The assertions expect that at speed -4, eight ticks give two triggers of one second
            // each (four ticks per simulated second), and that at speed 3 a single tick gives 3
            // seconds.
            timer.SetRelativeSpeed(-4);
            for (int i = 0; i < 8; i++)
                timer.Tick();
            Assert.Equal(new[] { 1, 1 }, manager.Seconds);

            timer.SetRelativeSpeed(3);
            timer.Tick();
            Assert.Equal(3, manager.Seconds[2]);
        }

        [Fact]
        public void HistoryListGivesTheNextSequenceNumberOfABaseName()
        {
            HistoryList list = new HistoryList();
            list.Add(new History("ore_buildup000"));
            list.Add(new History("ore_buildup004"));
            list.Add(new History("ore_buildupX"));
            // The highest number after the base "ore_buildup" is 004, so 5 is next. The entry
            // without digits does not count, and a base with no entries gives 0.
            Assert.Equal(5, list.GetNextSequenceNumber("ore_buildup001"));
            Assert.Equal(0, list.GetNextSequenceNumber("waste7"));
        }

        [Fact]
        public void StartStateForASegmentReplacesTheValueOfTheSameAttribute()
        {
            StartStateSettings settings = new StartStateSettings("machine", "client");
            Guid section = Guid.NewGuid(), segment = Guid.NewGuid();
            settings.AddStartStateForSegment(section, segment, StartStateSettings.SegmentAttributeEnum.MetersDone, 10.0, "me");
            // A second value for the same section, segment and attribute replaces the first,
            // leaving one group with one change that holds 12.0.
            settings.AddStartStateForSegment(section, segment, StartStateSettings.SegmentAttributeEnum.MetersDone, 12.0, "me");
            ChangeGroup group = Assert.Single(settings.StartStatesForSections);
            ValueChanged change = Assert.Single(group.ChangeList[segment]);
            Assert.Equal(12.0, change.Value);
            // the value travels as bytes, which are read back only as the program's own kinds of value
            change.ValueData = change.ValueData;
            // Setting ValueData to its own bytes round-trips the value.
            Assert.Equal(12.0, change.Value);
            // A Version value, a framework type outside the program's own kinds of value, makes
            // the setter throw.
            Assert.Throws<SerializationException>(() => change.ValueData = new ValueChanged(0, new Version(1, 0), "peer").ValueData);
            Assert.True(settings.Dirty);
        }

        class Recorder : MouseListener
        {
            public object Sender;
            public override void MousePressed(object sender, MouseEventArgs e) { Sender = sender; }
        }

        [Fact]
        public void EventForwardHandsMouseEventsOnAsItsOwnSender()
        {
            Recorder recorder = new Recorder();
            object view = new object();
            // The listener receives the view given to EventForward as sender, not the object that
            // raised the event.
            new EventForward(view, recorder).MousePressed(this, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Same(view, recorder.Sender);
        }
    }
}

/*
 * Records simulation graphics to a temporary file on a worker thread that starts in the
 * constructor. UpdateGraphics copies GraphicsUpdate events into a shared list under a lock and
 * wakes the worker, which writes each drained batch after a header. SimFinished clears the run
 * flag so the worker leaves its loop. The worker then appends section and graph ID pairs and the
 * scene graph, and rewrites the header at the start. Save moves the temporary file to a path the
 * user chooses, or deletes it if the dialog is cancelled.
 */
namespace Extensions
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Threading;
	using System.Windows.Forms;
	using Framework.Serialization;
	using PelviNor;
	using SyvoLia.Baseclasses;
	using SyvoLia.Core;
	using static MoreLinq.Extensions.DistinctByExtension;

	/// <summary>
	/// Class for recording to and viewing simulation record files.
	/// </summary>
	public class SimRecorder : I3DEngine, IDisposable
	{
		protected Thread recordThread;
		protected StreamWriter sw;
		protected bool recordIsOn;
		protected List<SimEvent> eventList;
		/// <summary>
		/// Starts signalled, so the worker's first WaitOne returns at once; the inner loop then
		/// checks the count again and waits.
		/// </summary>
		protected AutoResetEvent eventQueue;
		protected string fn;
		private object lockEventList = new object();
		private SceneGraph sceneGraph;
		private ModelDataHolder modelData;
		private string modelName = "";

		public SimRecorder(SceneGraph scene, ModelDataHolder modelData, string modelName)
		{
			sceneGraph = scene;
			this.modelData = modelData;
			this.modelName = modelName;
			eventList = new List<SimEvent>();
			recordIsOn = true;
			eventQueue = new AutoResetEvent(true);
			recordThread = new Thread(Recording);
			recordThread.Start();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A recorder disposed while it still records ends its worker, which completes the file.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (recordIsOn)
				SimFinished(false);
		}

		#region SimRecorder Members

		// Our event handling process for graphics
		public void UpdateGraphics(List<SimEvent> events)
		{
			// An empty batch neither takes the lock nor wakes the worker.
			if (events.Count > 0) {
				// lock and copy only GraphicsUpdate events ...
				lock (lockEventList) {
					for (int i = 0; i < events.Count; i++) {
						SimEvent se = events[i];
						if (se.EventType == SimEvent.EventTypeEnum.GraphicsUpdate) {
							eventList.Add(se);
						}
					}
				}
				// Several calls before the worker wakes collapse into one signal, and the worker
				// drains all queued events as a single batch.
				eventQueue.Set();
			}
		}

		/// <summary>
		/// Dialog to save recorded simulation.
		/// </summary>
		public void Save()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.DefaultExt = "rec";
			dlg.Filter = "MineSimulator record files (*.rec)|*.rec|All files (*.*)|*.*";
			if (dlg.ShowDialog() == DialogResult.OK) {
				// File.Move throws if the target exists, so an existing file is deleted first.
				if (File.Exists(dlg.FileName)) {
					File.Delete(dlg.FileName);
				}
				// fn is the temporary file the worker created in Recording.
				File.Move(fn, dlg.FileName);
			}
			else {
				File.Delete(fn);
			}
			dlg.Dispose();
		}

		public void SimFinished(bool bSave)
		{
			// The flag is cleared before Set, so the woken worker sees false and goes on to write
			// the trailer; Join returns once the file is complete.
			recordIsOn = false;
			eventQueue.Set();
			recordThread.Join();
		}
		#endregion


		private void Recording()
		{
			// Counts the serialized event batches; it becomes the header's EventCounter.
			long count_rec = 0;

			SimRecHeader header = new SimRecHeader();
			header.Comment = modelName;

			List<SimEvent> eventListToModel = new List<SimEvent>();
			fn = Path.GetTempFileName();
			// File layout: header, zero or more event lists, a byte array of IDs, then the scene
			// graph.
			Stream ms = File.Open(fn, FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(ms, header);

			while (recordIsOn || eventList.Count > 0) {
				while (eventList.Count == 0 && recordIsOn) {	// Wait for incoming events!
					eventQueue.WaitOne();
				}
				// Events queued before SimFinished are written too, after the run flag is cleared.
				if (eventList.Count > 0) {
					// copy all events of eventList to local list for faster write ...
					lock (lockEventList) {
						// Batches are taken under the lock but serialized outside it, so
						// UpdateGraphics never waits on disk writes.
						eventListToModel.AddRange(eventList);
						eventList.Clear();
					}
					bf.Serialize(ms, eventListToModel);
					eventListToModel.Clear();
					count_rec++;
				}
			}
			// store "static" data of scene graph (graphs and sections)
			SerializationWriter wc = new SerializationWriter();
			// Pairs every section with each of its graphs and keeps only the first pair per graph
			// ID; e.g. section S with G1 and G2 and section T with G1 gives [S,G1],[S,G2].
			List<Guid[]> list = sceneGraph.GetSections().SelectMany(o => o.GetGraph(), (p, c) => new { SectionID = p.ID, GraphID = c.ID }).Select(o => new Guid[] { o.SectionID, o.GraphID }).DistinctBy(o => o[1]).ToList();
			// The pairs are flattened into one sequence of IDs, e.g. S,G1,S,G2.
			wc.Write(list.SelectMany(o => o).ToList());
			bf.Serialize(ms, wc.ToArray());
			sceneGraph.ResetBeforeSave();
			bf.Serialize(ms, sceneGraph);				// and store scenegraph

			// Write complete header 
			ms.Seek(0, SeekOrigin.Begin);
			// The header is written again at offset 0, now that the dates and the batch count are
			// known.
			header.StartDate = modelData.Results.Settings.SimStartDate;
			header.EndDate = modelData.Results.Settings.SimEndDate;
			header.EventCounter = count_rec;
			bf.Serialize(ms, header);
			ms.Close();
		}
	}
}

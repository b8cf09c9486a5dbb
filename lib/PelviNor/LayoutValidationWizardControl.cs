/*
 * Drives a three-page wizard over a DrawingModelValidationTool: the start page records a task in
 * WizardType, and the Next handler uses it to route to the duplicate-point page or the
 * development-direction page. On the duplicate page, a search fills listViewKeyPoints with Edge
 * objects and listViewFragments with SectionData objects from tool.CalcFragmentation, each stored
 * in its item's Tag. Selection, check and apply handlers read those Tags back and pass them to the
 * tool. Init must run before any handler, since every handler dereferences tool. The
 * development-direction page runs the tool on a worker task and lists the changed segments and the
 * unchecked fragments.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;

namespace PelviNor
{
	public partial class LayoutValidationWizardControl : UserControl
	{
		/// <summary>
		/// Set only by Init; every handler and list refresh goes through it.
		/// </summary>
		private DrawingModelValidationTool tool;
		private bool showKeyPointID;
		/// <summary>
		/// Set by the two start-page buttons and read by AdvancedWizard1_Next to choose the next
		/// page index.
		/// </summary>
		private WizardTypeEnum WizardType;

		//fragment result view context menu
		private ListViewItem rightClickItem = null;
		/// <summary>
		/// Set by the selection handlers of the two development-direction lists;
		/// C1CommandRemove_Click removes rightClickItem from this list after the tool removes its
		/// selection.
		/// </summary>
		private ListView rightClickControl = null;

		public LayoutValidationWizardControl()
		{
			InitializeComponent();
		}

		public void Init( DrawingModelValidationTool tool, double defaultDistance)
		{
			this.labelKeyPointsCount.Text   = string.Empty;
			buttonApplyPoints.Enabled       = false;
			this.labelFragmentCount.Text    = string.Empty;
			c1CommandZoomToFragment.Enabled = false;
			buttonZoomToFragment.Enabled    = false;

			showKeyPointID                  = false;
			checkBoxConnectedPoints.Checked = true;

			this.tool = tool;


			// A negative default disables the margin inputs and skips the first fragmentation
			// listing, so the fragment list stays empty until a search runs.
			if (defaultDistance < 0)
			{
				labelAttachText.Enabled      = false;
				textBoxAttachValue.Enabled   = false;
				labelAttachUnit.Enabled      = false;
			}
			else
			{
				this.textBoxAttachValue.Value     = defaultDistance;
				this.textBoxAttachValue.ForeColor = Color.Black;

				SetDrawingFragments(tool.CalcFragmentation());
			}
		}

		public void SetWarning(bool invisibleParts)
		{
			panelWarning.Visible = invisibleParts;
		}

		public void SetSelection( bool selectedPoints)
		{
			checkBoxSelection.Enabled = selectedPoints;
			checkBoxSelection.Checked = selectedPoints;
		}

		private void SetDrawingFragments( List<SectionData> fragments)
		{
			// cCount includes zero-length fragments, so the count label can exceed the number of
			// listed items.
			int                 cCount  = fragments.Count;
			VectorTransforms    VecTr   = VectorSpace.LinearAlgebra();

			listViewFragments.Clear();

			c1CommandZoomToFragment.Enabled = false;
			buttonZoomToFragment.Enabled    = false;
			labelFragmentCount.Text         = CountFormat( cCount);
			
			for( int i=0; i<cCount; i++)
			{
				// Zero-length fragments are skipped, but numbering keeps the source index. For
				// lengths [12.3, 0, 3.1] the list shows "Area 1" and "Area 3" while the label
				// reads "(3 items)".
				if( fragments[ i].Length > 0.0)
				{
					string fragName = "Area " + (i + 1) + ": " + VecTr.Round( fragments[i].Length, 2) + "m";
					listViewFragments.Items.Add( fragName).Tag = fragments[i];
				}
			}
		}

		private void SetDrawingGaps( List<Edge> keyPoints)
		{
			ClearDrawingGaps();

			int                     cCount  = keyPoints.Count;
			this.labelKeyPointsCount.Text   = CountFormat( cCount);
			VectorTransforms        VecTr   = VectorSpace.LinearAlgebra();
			// The items are built into an array first and added with one AddRange between
			// BeginUpdate and EndUpdate, so the list is not redrawn once per item.
			ListViewItem[]          list    = new ListViewItem[cCount];

			this.listViewKeyPoints.Enabled = false;
			for( int i=0; i<cCount; i++)
			{
				Edge vSectionData   = keyPoints[ i];
				double edgeLength   = VecTr.Round( vSectionData.AbsoluteLength, 4);
				
				ListViewItem item   = new ListViewItem( "P." + (i+1) + ": " + edgeLength + "m");
				item.Tag            = vSectionData;
				list[ i]            = item;
			}
			listViewKeyPoints.BeginUpdate();
			this.listViewKeyPoints.Items.AddRange( list);
			listViewKeyPoints.EndUpdate();
			listViewKeyPoints.Enabled = true;
			// "Select all" is usable only when there is at least one item. It is the only path in
			// this file that enables buttonApplyPoints.
			checkBoxAllKeyPoints.Enabled = cCount > 0;
		}

		private string CountFormat( int countValue)
		{
			// Examples: 0 gives "(none)", 1 gives "(1 item)", 7 gives "(7 items)".
			switch (countValue)
			{
				case 0:
					return "(none)";
				case 1:
					return "(1 item)";
				default:
					return "(" + countValue + " items)";
			}
		}

		private void ClearDrawingGaps()
		{
			// The box is disabled before it is unchecked because
			// checkBoxAllKeyPoints_CheckedChanged acts only when its sender is enabled. This stops
			// the uncheck from recomputing fragments and calling AttachModified while the list is
			// being cleared.
			if( checkBoxAllKeyPoints.Checked)
			{
				checkBoxAllKeyPoints.Enabled = false;
				checkBoxAllKeyPoints.Checked = false;
				checkBoxAllKeyPoints.Enabled = true;
			}

			listViewKeyPoints.Enabled = false;
			this.listViewKeyPoints.Clear();
			listViewKeyPoints.Enabled = true;

			this.buttonApplyPoints.Enabled = false;
			this.labelKeyPointsCount.Text  = "";
		}

		public List<Edge> GetCheckedItems( ListView itemList)
		{
			return null;
		}

		double Distance
		{
			get
			{
				double result = -1;
				try
				{
					result = Convert.ToDouble(textBoxAttachValue.Text);
				}
				catch
				{
				}
				return result;
			}
		}

		private void ButtonPoints_Click(object sender, EventArgs e)
		{
			WizardType = WizardTypeEnum.DuplicatePoints;
			this.advancedWizard1.ClickNext();
		}

		private void WizardPagePoints1_Resize(object sender, EventArgs e)
		{
			int width = this.ClientSize.Width;
			this.extendedPanelKeyPoints.Width = width / 2;
		}

		private async void ButtonFindDuplicates_Click( object sender, EventArgs e)
		{
			double searchDist = Distance;
			// An invalid or negative margin falls back to 0, so "abc" searches with distance 0
			// instead of failing.
			if ( searchDist < 0)
				searchDist = 0f;
			else
				textBoxAttachValue.ForeColor = Color.Black;

			// The Search button is disabled while the task runs, which stops overlapping searches.
			// Cancel search stays enabled so ButtonCancelSearch_Click can set tool.OKToContinue
			// during the run.
			this.buttonFindDuplicates.Enabled = false;

			var task = tool.FindDuplicatePointsMultipleThreads( searchDist, false, checkBoxConnectedPoints.Checked, false, checkBoxSelection.Checked);

			await task;
			SetDrawingGaps( task.Result);
			// Fragments are recomputed after the new duplicates are listed. The Search button is
			// enabled again only after both lists are refreshed.
			SetDrawingFragments( tool.CalcFragmentation());
			buttonFindDuplicates.Enabled = true;
			tool.AttachModified();
		}

		private void TextBoxAttachValue_TextChanged( object sender, EventArgs e)
		{
		}

		private void ButtonCancelSearch_Click( object sender, EventArgs e)
		{
			tool.OKToContinue = false;
		}

		private void ListViewFragments_SelectedIndexChanged( object sender, EventArgs e)
		{
			int selectedIndexCount = listViewFragments.SelectedIndices.Count;

			if( selectedIndexCount > 0)
			{
				// With MultiSelect, every selected fragment's Tag goes to SelectFragments.
				// Otherwise only the first selected one goes to SelectFragment.
				if( listViewFragments.MultiSelect)
				{
					SectionData[] sectionChanged = new SectionData[ selectedIndexCount];

					for( int i=0; i < selectedIndexCount; i++)
					{
						sectionChanged[ i] = (SectionData) listViewFragments.Items[ listViewFragments.SelectedIndices[ i]].Tag;
					}
					tool.SelectFragments( sectionChanged);
				}
				else
				{
					SectionData sectionData = (SectionData) listViewFragments.Items[ listViewFragments.SelectedIndices[ 0]].Tag;
					tool.SelectFragment( sectionData);
				}
				c1CommandZoomToFragment.Enabled = true;
				buttonZoomToFragment.Enabled = true;
			}
			else
			{
				c1CommandZoomToFragment.Enabled = false;
				buttonZoomToFragment.Enabled = false;
				// When nothing is selected, zoom is disabled and the tool is given null as the
				// selection.
				tool.SelectFragment(null);
			}
		}

		private void checkBoxAllKeyPoints_CheckedChanged(object sender, EventArgs e)
		{
			// The Enabled guard lets ClearDrawingGaps change Checked without running this handler.
			if( ((CheckBox)sender).Enabled)
			{
				bool itemsCheckState        = ((CheckBox) sender).Checked;
				int itemCount               = listViewKeyPoints.Items.Count;
				listViewKeyPoints.Enabled   = false;
				for (int i = 0; i < itemCount; i++)
				{
					listViewKeyPoints.Items[i].Checked = itemsCheckState;
				}
				listViewKeyPoints.Enabled   = true;

				buttonApplyPoints.Enabled   = itemsCheckState;
				// When all items are checked, fragmentation is computed with every listed edge
				// passed to the tool. When unchecked, it is computed without edges, so the
				// fragment list follows the check state.
				if( itemsCheckState)
				{
					List<Edge> keyPoints    = new List<Edge>( itemCount);

					for( int i=0; i<itemCount; i++)
					{
						keyPoints.Add( (Edge) listViewKeyPoints.Items[ i].Tag);
					}
					SetDrawingFragments( tool.CalcFragmentation( keyPoints));
				}
				else
					SetDrawingFragments( tool.CalcFragmentation());
				tool.AttachModified();
			}
		}

		private void listViewKeyPoints_SelectedIndexChanged(object sender, EventArgs e)
		{
			int selectedIndexCount  = listViewKeyPoints.SelectedIndices.Count;
			// With no selection, an empty array is passed to SelectDuplicates.
			Edge[] keyPoints        = new Edge[selectedIndexCount];
			
			for( int i=0; i < selectedIndexCount; i++)
			{
				keyPoints[ i] = (Edge)listViewKeyPoints.Items[listViewKeyPoints.SelectedIndices[ i]].Tag;
			}
			tool.SelectDuplicates( keyPoints);
		}

		private void buttonZoomToFragment_Click( object sender, EventArgs e)
		{
			tool.ZoomToSelection();
		}

		private void buttonApplyPoints_Click( object sender, EventArgs e)
		{
			// The checked items are copied to an array before their Tags are read, because
			// ClearDrawingGaps later empties the list that CheckedItems reflects.
			int count = listViewKeyPoints.CheckedItems.Count;
			ListViewItem[] items = new ListViewItem[ count];
			listViewKeyPoints.CheckedItems.CopyTo( items, 0);

			List<Edge> newKeyPoints = new List<Edge>( count);
			for( int i=0; i < count; i++)
			{
				newKeyPoints.Add((Edge)items[i].Tag);
			}
			tool.MergeDuplicatePoints( newKeyPoints);
			ClearDrawingGaps();
			// ClearDrawingGaps re-enables "Select all", so it is disabled again here until the
			// next search refills the list.
			checkBoxAllKeyPoints.Enabled = false;
			SetDrawingFragments(tool.CalcFragmentation());
		}

		private void C1CommandZoomToFragment_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			tool.ZoomToSelection();
		}

		private void WizardControl1_Cancelling(object sender, CancelEventArgs e)
		{
			tool.CloseTool();
		}

		private void AdvancedWizard1_PageChanged( object sender, AdvancedWizardControl.EventArguments.WizardPageChangedEventArgs e)
		{
			// Finish is offered only on the duplicate-point page. The other pages turn it off each
			// time the page changes.
			if( advancedWizard1.CurrentPage == this.advancedWizardPageDuplicatePoints)
			{
				advancedWizard1.CurrentPageIsFinishPage = true;
				advancedWizard1.FinishButton = true;
			}
			else
			{
				advancedWizard1.CurrentPageIsFinishPage = false;
				advancedWizard1.FinishButton = false;
			}
		}

		/// <summary>
		/// Parent must be a Form, or the cast throws InvalidCastException.
		/// </summary>
		private void AdvancedWizard1_Cancel(object sender, EventArgs e)
		{
			((Form)this.Parent).Close();
		}

		private void AdvancedWizard1_Finish(object sender, EventArgs e)
		{
			((Form)this.Parent).Close();
		}

		private void AdvancedWizard1_Load(object sender, EventArgs e)
		{
			// The two result lists take the control's background color when the wizard loads.
			this.listViewFragments.BackColor = this.listViewKeyPoints.BackColor = this.BackColor;
		}

		private void ButtonSetDevelopmentDirection_Click(object sender, EventArgs e)
		{
			WizardType = WizardTypeEnum.DevelopmentDirection;
			advancedWizard1.ClickNext();
		}

		private void AdvancedWizard1_Next(object sender, AdvancedWizardControl.EventArguments.WizardEventArgs e)
		{
			if( advancedWizard1.CurrentPage == this.advancedWizardPageStart)
			{
				// If WizardType is None, NextPageIndex is left unchanged. Index 1 is the
				// duplicate-point page and index 2 is the development-direction page, matching
				// their order in WizardPages.
				switch( WizardType)
				{
					case WizardTypeEnum.DuplicatePoints:
						e.NextPageIndex= 1;
						break;
					case WizardTypeEnum.DevelopmentDirection:
						e.NextPageIndex = 2;
						break;
				}
			}
		}

		private void AdvancedWizard1_Back(object sender, EventArgs e)
		{
		}

		private async void ButtonStartSetDevelopmentDirections_Click(object sender, EventArgs e)
		{
			string error = null;
			progressControl21.Visible = true;
			Dictionary<Guid, SectionData> segmentsNotChecked = null;

			// The tool runs on a thread-pool thread. Its out values are written to the captured
			// locals and read only after the await, once the task has finished.
			var task = Task.Run<List<SectionData>>( () => {
				return tool.SetDevelopmentDirectionAutomatically( progressControl21, out segmentsNotChecked, out error);
			});

			await task;

			// Any non-empty error replaces all result listing with a message box. Neither list is
			// filled.
			if( string.IsNullOrEmpty(error))
			{
				ListViewItem item               = null;
				List<SectionData> segments      = task.Result;
				listViewChangedDirections.Items.Clear();
				listViewFragmentsNotCheckedDirectionControl.Items.Clear();

				if( segments != null && segments.Count > 0)
				{
					labelSegmentsWithChangedDirectionTitle.Text = string.Format("Cahnged segments ({0})", segments.Count);
					foreach( SectionData section in segments)
					{
						item        = new ListViewItem( section.Name); 
						item.Tag    = section;
						listViewChangedDirections.Items.Add( item);
						// The loop stops once the list holds more than ten items, while the title
						// still reports segments.Count.
						if (listViewChangedDirections.Items.Count > 10)
						{
							break;
						}
					}
				}
				else
				{
					labelSegmentsWithChangedDirectionTitle.Text = "Cahnged segments (None)";
				}
				if( segmentsNotChecked != null && segmentsNotChecked.Count > 0)
				{
					// The dictionary values are passed to CalcFragmentation, and its fragments are
					// listed. A null result gives "none" and no items.
					List<SectionData> segmentList = tool.CalcFragmentation( segmentsNotChecked.Select( o => o.Value).ToList());
					labelFragmentsNotChecked.Text = string.Format("Fragments not checked ({0})", (segmentList == null ? "none" : segmentList.Count.ToString()));
					if( segmentList != null)
					{
						for( int i=0; i < segmentList.Count; i++)
						{
							// Each fragment is shown with its length to two decimals, for example
							// "Fragment 1:12.50m".
							item        = new ListViewItem( string.Format("Fragment {0}:{1:N2}{2}", i + 1, segmentList[i].Length, "m")); 
							item.Tag    = segmentList[i];
							this.listViewFragmentsNotCheckedDirectionControl.Items.Add( item);
						}
					}
				}
				else
				{
					labelFragmentsNotChecked.Text = "Fragments not checked (none)";
				}
			}
			else
			{
				MessageBox.Show( error, "Development wizard error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ListViewChangedDirections_MouseUp( object sender, MouseEventArgs e)
		{
			ListView lv = ( ListView) sender;

			if( e.Button == MouseButtons.Right)
			{
				Point pt = lv.PointToClient( MousePosition);

				// The context menu opens only when the right-click lands on an item, using the
				// cursor position converted to list coordinates.
				if( lv.GetItemAt( pt.X, pt.Y) != null)
				{
					this.c1ContextMenuFragments.ShowContextMenu( lv, pt);
				}
			}
		}

		private void ListViewFragmentsNotCheckedDirectionControl_MouseUp( object sender, MouseEventArgs e)
		{
			ListView lv = ( ListView) sender;

			if( e.Button == MouseButtons.Right)
			{
				Point pt = lv.PointToClient( MousePosition);

				if( lv.GetItemAt( pt.X, pt.Y) != null)
				{
					this.c1ContextMenuFragments.ShowContextMenu( lv, pt);
				}
			}
		}

		private void ListViewFragmentsNotCheckedDirectionControl_SelectedIndexChanged( object sender, EventArgs e)
		{
			ListView lv                     = ( ListView) sender;
			if( lv.SelectedIndices.Count != 0)
			{
				SectionData section             = ( SectionData) lv.SelectedItems[0].Tag;
				c1CommandZoomToFragment.Enabled = true;
				tool.SelectFragment( section);
				// The selected item and its list are remembered for C1CommandRemove_Click.
				rightClickItem                  = lv.SelectedItems[0];
				rightClickControl               = lv;
			}
		}

		private void ListViewChangedDirections_SelectedIndexChanged( object sender, EventArgs e)
		{
			ListView lv = (ListView)sender;
			if (lv.SelectedIndices.Count != 0)
			{
				SectionData section = (SectionData)lv.SelectedItems[0].Tag;
				c1CommandZoomToFragment.Enabled = true;
				tool.SelectFragment(section);
				rightClickItem = lv.SelectedItems[0];
				rightClickControl = lv;
			}
		}

		/// <summary>
		/// Selects which page AdvancedWizard1_Next opens from the start page. None keeps the
		/// wizard's own choice.
		/// </summary>
		private enum WizardTypeEnum
		{
			None,
			DuplicatePoints,
			DevelopmentDirection
		}

		private void C1CommandRemove_Click( object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// Button2 is the default, so pressing Enter answers No. The tool removes its current
			// selection before the remembered list item is removed.
			if (MessageBox.Show("Do you want to remove the selected item?", "Remove item", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				tool.RemoveSelectedItem();
				if (rightClickControl != null)
					rightClickControl.Items.Remove( rightClickItem);
			}
		}
	}
}

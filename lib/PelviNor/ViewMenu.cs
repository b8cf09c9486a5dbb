/*
 * Provides the caption label drawn over a 3D view. When it is built with a list of projections and
 * a ViewPanel, it also gets a context menu that switches that panel's projection. Menu items are
 * created in the same order as the projection array, so a clicked item's index selects its
 * projection. A left click on the label opens the same menu that a right click does, and Enable
 * attaches or removes the menu to switch both on or off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Summary description for ViewMenu.
	/// </summary>
	public class ViewMenu
	{
		private Label title;
		private ContextMenu viewMenu;

		//fields used when options are set by a ViewPanel
		private ViewPanel viewPanel;
		/// <summary>
		/// Indexed by menu item position, so it must keep the same order and length as the items
		/// built from it.
		/// </summary>
		private Projection[] viewCommands;

		public ViewMenu()
		{
			// set up the title label
			title = new Label();
			title.AutoSize = true;
			title.ForeColor = Color.White;
			title.BackColor = Color.Black;
			title.Location = new Point(10, 10);
			title.BringToFront();
		}

		public ViewMenu(String text) : this()
		{
			SetText(text);
		}

		public ViewMenu(Projection[] viewCommands, ViewPanel viewPanel) : this()
		{
			this.viewCommands = viewCommands;
			this.viewPanel = viewPanel;

			SetText(viewPanel.Projection);
			SetBackground(viewPanel.BackColor);

			viewMenu = new ContextMenu();
		
			int count = viewCommands.Length;
			for (int i=0; i<count; i++)
			{
				MenuItem menuItem = new MenuItem();
				menuItem.Text = View.Description(viewCommands[i]);
				menuItem.Click += new EventHandler(menuItem_Click);
				viewMenu.MenuItems.Add(menuItem);
			}

            title.ContextMenu = viewMenu;

			title.Click += new EventHandler(title_Click);
		}

		/// <summary>
		/// Changes the label only when the state differs; the menu object is kept, so it can be
		/// attached again later.
		/// </summary>
		public void Enable(bool visible)
		{
			if (visible && title.ContextMenu == null) 
			{
				title.ContextMenu = viewMenu;
				return;
			}
			
			if (!visible && title.ContextMenu != null)
			{
				title.ContextMenu = null;
				return;
			}
		}
			
		public Label GetLabel()
		{
			return title;
		}

		public void SetBackground(Color colour)
		{
			title.BackColor = colour;
			
			// Only exact white (alpha ignored) turns the text black; for example 255,255,255 gives
			// black text, while 250,250,250 still gives white.
			if (colour.R == Color.White.R
				&& colour.G == Color.White.G
				&& colour.B == Color.White.B)
				title.ForeColor = Color.Black;
			else title.ForeColor = Color.White;
		}
	
		public void SetText(Projection projection) 
		{
			SetText(View.Description(projection));
		}

		public void SetText(String text) 
		{
			title.Text = text;
		}

		public void menuItem_Click(Object sender, EventArgs e)
		{
			MenuItem menuItem = (MenuItem)sender;

			// Relies on item Index matching the array position the item was built from in the
			// constructor.
			Projection view = viewCommands[menuItem.Index];

			if (viewPanel != null)
				viewPanel.Projection = view;
		}

		public void title_Click(Object sender, EventArgs e)
		{
			// Treats the click as a mouse click and opens the menu at the pointer position, but
			// only for the left button and only while Enable has left the menu attached.
			if (((MouseEventArgs)e).Button == MouseButtons.Left
				&& title.ContextMenu != null)
				title.ContextMenu.Show(title, ((MouseEventArgs)e).Location);
		}




	}
}

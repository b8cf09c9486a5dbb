/*
 * Contract for key handlers: two KeyPressed overloads for key-code and character events,
 * KeyReleased for the release, and SetActiveKeys taking a CommandKeySet.
 */
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Summary description for KeyListener.
	/// </summary>
	public interface KeyListener
	{
		void KeyPressed(object sender, KeyEventArgs e);

		void KeyPressed(object sender, KeyPressEventArgs e);

		void KeyReleased(object sender, KeyEventArgs e);

		void SetActiveKeys(CommandKeySet activeKeys);
	}
}

using System.Windows.Forms;

namespace PelviNor
{
    public interface ActionListener
    {
        /*ACTION PERFORMED...*/
        void ActionPerformed();

        /*ACTION PERFORMED...*/
        void ActionPerformed(CommandsAndStates command, Control ownerControl = default(Control));


        /*ACTION PERFORMED SELECTED...*/
        void ActionPerformed(CommandsAndStates command, int selected);


        /*ACTION PERFORMED...*/
        void ActionPerformed(CommandsAndStates command, bool accept);

        /*ENABLE MANAGE ELEMENTS...*/
        void Enable(CommandsAndStates command, bool enable);
    }
}

/*
 * Contract for controls with a separate panel background, exposing its colour and corner style.
 */
using ExtendedPanel;
using System.Drawing;

namespace Extensions
{
    /// <summary>
    /// Zwei Hintergründe
    /// </summary>
    public interface DualBackgroundControl
    {
        Color PanelBackColor { get; set; }
        CornerStyle PanelCornerStyle { get; set; }
    }
}

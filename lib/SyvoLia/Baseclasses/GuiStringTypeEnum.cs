/*
 * Selects which kind of interface text is wanted: grid row captions or an activity caption.
 */
namespace SyvoLia.Baseclasses {
    public enum GuiStringTypeEnum {
        GridRowCaptions,
        ActivityCaption,
    }
}

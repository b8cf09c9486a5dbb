/*
 * Parameterless notification signature with no data and no return value.
 */
namespace SyvoLia.Baseclasses {
    public delegate void DirtyDelegate();
}

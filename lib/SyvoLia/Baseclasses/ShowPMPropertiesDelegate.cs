/*
 * Parameterless callback that returns a yes-or-no answer.
 */
namespace SyvoLia.Baseclasses {
    public delegate bool ShowPMPropertiesDelegate();
}

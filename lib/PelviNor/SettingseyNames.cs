using System;

namespace PelviNor
{
    /// <summary>
    /// This class returns the section names of classes that should be reinitialized after a new scene is loaded.
    /// </summary>
    public static class SettingseyNames
    {
        public static String GraphicSettings = "3DEngine";
        public static String AnimationSettings = "AnimationForm";
    }
}

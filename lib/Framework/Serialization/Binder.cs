using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Framework.Serialization
{
    /// <summary>
    /// This static class can be used to alter the way ISerialize objects are serialized and deserialized.
    /// It works almost the same as a formatter-binder. But this class
    /// does not have to be instantiate and no methods has to be overridden declaring a new block. The class has a stack
    /// that stores and restores old binders, and since it is static it is easy to instancate from anywhere in the code,
    /// and no binder has to be shared.
    /// </summary>
    public static class Binder
    {
        /// <summary>
        /// This method is used to change the binder declaration. Use this to alter the way a fully qualified assemably name
        /// will be converted into a type.
        /// </summary>
        /// <param name="checkIfTypeShallBeSkipped">The new delegate which tells if a type shall be skipped</param>
        /// <param name="serializationBinder">The new binder which will be used to bind assembly type names</param>
        public static void SetBinders(CheckToSkipTypeDelegate checkIfTypeShallBeSkipped, SerializationBinder serializationBinder)
        {
            SaveToPrevious();
            CheckIfTypeShallBeSkipped = checkIfTypeShallBeSkipped;
            SerializationConversion = serializationBinder;
        }

        /// <summary>
        /// This method shall only be used internaly. It will save a copy of the current binder and the current delegate telling
        /// if a type shall be skipped.
        /// </summary>
        private static void SaveToPrevious()
        {
            BinderInfo info = new BinderInfo(CheckIfTypeShallBeSkipped, SerializationConversion);
            Previous.Add(info);
        }

        /// <summary>
        /// This method shall restore the previous created binder. This method shall be used if a new binder has been instanciate, and
        /// since we are done with that binder the previous binder has to be restored.
        /// </summary>
        public static void RestorePreviousBinder()
        {
            BinderInfo info = Previous[Previous.Count - 1];
            Previous.RemoveAt(Previous.Count - 1);
            CheckIfTypeShallBeSkipped = info.CheckIfTypeShallBeSkipped;
            SerializationConversion = info.SerializationConversion;
        }

        internal static CheckToSkipTypeDelegate CheckIfTypeShallBeSkipped = null;
        internal static SerializationBinder SerializationConversion = null;
        private static List<BinderInfo> Previous = new List<BinderInfo>();
    }

    /// <summary>
    /// Help class which will hold a binder
    /// </summary>
    internal class BinderInfo
    {
        /// <summary>
        /// Constructor which copies all the information from the incomming properties
        /// </summary>
        public BinderInfo(CheckToSkipTypeDelegate checkIfTypeShallBeSkipped, SerializationBinder serializationBinder)
        {
            CheckIfTypeShallBeSkipped = checkIfTypeShallBeSkipped;
            SerializationConversion = serializationBinder;
        }

        /// <summary>
        /// Holds the delegate telling if a type shall be skipped
        /// </summary>
        public CheckToSkipTypeDelegate CheckIfTypeShallBeSkipped;

        /// <summary>
        /// Holds the replacing or adding binder
        /// </summary>
        public SerializationBinder SerializationConversion;
    }

    public class OptimizationException : Exception
    {
        public OptimizationException(string message) : base (message)
        { }
    }
}

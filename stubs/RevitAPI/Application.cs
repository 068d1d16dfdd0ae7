// Stand-in for the CAD host's application, attributes and exceptions (Autodesk.Revit.ApplicationServices,
// .Attributes, .Exceptions): what the add-in calls, so that it runs here; it is not the host.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        /// <summary>Opens the project at filePath, empty for a project never saved, as a document with no elements.</summary>
        public Document OpenDocumentFile(string filePath) => new Document(this, filePath);

        internal void ProcessFailures(FailuresAccessor failuresAccessor)
        {
            FailuresProcessing?.Invoke(this, new FailuresProcessingEventArgs(failuresAccessor));
        }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
        }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message)
        {
        }
    }
}

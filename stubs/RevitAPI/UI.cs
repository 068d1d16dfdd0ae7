// Stand-in for the CAD host's user interface API (Autodesk.Revit.UI): the command's context, a ribbon that
// holds nothing, and a TaskDialog that prints to standard output. It is not the host.
using System;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
        Failed
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    public class UIApplication
    {
        public UIApplication(UIDocument activeUIDocument)
        {
            ActiveUIDocument = activeUIDocument;
        }

        public UIDocument ActiveUIDocument { get; }

        public ApplicationServices.Application Application => ActiveUIDocument.Document.Application;
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    public class UIControlledApplication
    {
        public RibbonPanel CreateRibbonPanel(string panelName) => new RibbonPanel();
    }

    public class RibbonPanel
    {
        /// <summary>
        /// Adds nothing and returns void here, unlike Revit, which returns the RibbonItem it
        /// creates.
        /// </summary>
        public void AddItem(PushButtonData itemData)
        {
        }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
        }

        public ImageSource LargeImage { get; set; }
    }

    public enum TaskDialogCommonButtons
    {
        Ok
    }

    public enum TaskDialogResult
    {
        Ok
    }

    public static class TaskDialog
    {
        /// <summary>
        /// No one answers here: the default button comes back at once, where Revit's dialog returns
        /// the button the user clicks.
        /// </summary>
        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons, TaskDialogResult defaultButton)
        {
            Console.WriteLine(title + ": " + mainInstruction);
            return defaultButton;
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) => Show(title, mainInstruction, buttons, TaskDialogResult.Ok);
    }
}

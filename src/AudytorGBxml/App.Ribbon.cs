using System.Reflection;
using Autodesk.Revit.UI;
namespace AudytorGBxml
{
    partial class App
    {
        /// <summary>
        /// One panel with one large button that runs FixMaterial.Command from this assembly.
        /// </summary>
        private static void AddRibbonPanel(UIControlledApplication application)
        {
            RibbonPanel ribbonPanel = application.CreateRibbonPanel("AudytorGBxml");
            PushButtonData buttonData = new PushButtonData("Export do gbXML", "Export do gbXML", Assembly.GetExecutingAssembly().Location, "FixMaterial.Command");
            buttonData.LargeImage = BitmapToBitmapImage(FixMaterial.Properties.Resources.gbXML);
            ribbonPanel.AddItem(buttonData);
        }
    }
}

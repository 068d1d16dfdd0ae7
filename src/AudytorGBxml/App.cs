/*
 * Registers the add-in's ribbon panel when Revit starts by calling AddRibbonPanel, and does
 * nothing on shutdown. BitmapToBitmapImage turns a GDI+ Bitmap into a WPF BitmapImage by encoding
 * it as PNG into memory.
 */
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
namespace AudytorGBxml
{
    partial class App : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            AddRibbonPanel(application); return Result.Succeeded;
        }

        private static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Png);
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // The image reads from its own copy of the PNG bytes, so closing ms below does not
            // close the image's source stream.
            bitmapImage.StreamSource = new MemoryStream(ms.ToArray());
            bitmapImage.CreateOptions = BitmapCreateOptions.None;
            bitmapImage.CacheOption = BitmapCacheOption.Default;
            bitmapImage.EndInit();
            ms.Close();
            return bitmapImage;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}

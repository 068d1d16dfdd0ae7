/*
 * Rebuilds the document's energy analysis model in one transaction and exports gbXML into the
 * project's folder, named after the document title. The energyDataSettings argument is not read.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
namespace FixMaterial
{
    internal static class Extension
    {
        public static bool Export(this Document document, EnergyDataSettings energyDataSettings)
        {
            Transaction t = new Transaction(document);
            t.Start("gbxml export");
            GBXMLExportOptions gbOptions = new GBXMLExportOptions();
            gbOptions.ExportEnergyModelType = ExportEnergyModelType.SpatialElement;
            EnergyAnalysisDetailModel energyAnalysisDetailModel = EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(document);
            if (energyAnalysisDetailModel != null)
            {
                document.Delete(energyAnalysisDetailModel.Id);
            }

            document.Regenerate();
            EnergyAnalysisDetailModelOptions options = new EnergyAnalysisDetailModelOptions();
            // The model is created with default options, so the EnergyModelType set here is
            // whatever those defaults hold.
            EnergyAnalysisDetailModel.Create(document, options);
            t.Commit();
            string savePath = document.PathName;
            int length = savePath.Length;
            // For "C:\Proj\House.rvt" (length 17) the last backslash is at index 7, so length
            // becomes 17 - 8 = 9. Remove(8, 9) then leaves "C:\Proj\" with its trailing separator.
            length -= savePath.LastIndexOf("\\") + 1;
            savePath = savePath.Remove(savePath.LastIndexOf("\\") + 1, length);
            return document.Export(savePath, document.Title, gbOptions);
        }
    }
}

// Stand-in for the CAD host's energy analysis (Autodesk.Revit.DB.Analysis): the energy model records the
// document's materials, and their thermal data when the settings ask for it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public enum EnergyModelType
    {
        SpatialElement
    }

    public class EnergyAnalysisDetailModelOptions
    {
        public EnergyModelType EnergyModelType { get; set; }
    }

    public class EnergyDataSettings : Element
    {
        internal EnergyDataSettings(Document document) : base(document, "Energy Settings")
        {
        }

        public bool IncludeThermalProperties { get; set; }
        public bool ExportDefaults { get; set; }

        public static EnergyDataSettings GetFromDocument(Document document) => document.elements.OfType<EnergyDataSettings>().First();
    }

    public class EnergyAnalysisDetailModel : Element
    {
        /// <summary>Each material's name, its thermal set and that set's asset, as they were at creation.</summary>
        internal readonly List<(string, ElementId, ThermalAsset)> materials = new List<(string, ElementId, ThermalAsset)>();

        private EnergyAnalysisDetailModel(Document document) : base(document, "Energy Model")
        {
        }

        /// <summary>The newest energy model still in the document.</summary>
        public static EnergyAnalysisDetailModel GetMainEnergyAnalysisDetailModel(Document document) => document.elements.OfType<EnergyAnalysisDetailModel>().LastOrDefault();

        /// <summary>
        /// Records every material; with thermal properties on, a zero conductivity posts a warning and a
        /// thermal set that no longer exists an error.
        /// </summary>
        public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options)
        {
            EnergyAnalysisDetailModel model = new EnergyAnalysisDetailModel(document);
            bool thermal = EnergyDataSettings.GetFromDocument(document).IncludeThermalProperties;
            foreach (Material material in new FilteredElementCollector(document).OfClass(typeof(Material)))
            {
                ElementId setId = thermal ? material.ThermalAssetId : ElementId.InvalidElementId;
                ThermalAsset asset = (document.GetElement(setId) as PropertySetElement)?.GetThermalAsset();
                if (asset == null && setId != ElementId.InvalidElementId)
                {
                    document.PostFailure(FailureSeverity.Error, "The thermal property set of material " + material.Name + " no longer exists.");
                }
                else if (asset != null && asset.ThermalConductivity == 0)
                {
                    document.PostFailure(FailureSeverity.Warning, "Material " + material.Name + " has no thermal conductivity.");
                }
                model.materials.Add((material.Name, setId, asset));
            }
            return model;
        }
    }
}

// Stand-in for the CAD host's materials and thermal assets (Autodesk.Revit.DB), only what the add-in calls.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public enum MaterialAspect
    {
        Thermal
    }

    public enum ThermalMaterialType
    {
        Solid
    }

    public class Material : Element
    {
        private Material(Document document, string name) : base(document, name)
        {
        }

        /// <summary>The property set that holds this material's thermal asset; InvalidElementId while it has none.</summary>
        public ElementId ThermalAssetId { get; private set; } = ElementId.InvalidElementId;

        public static ElementId Create(Document document, string name) => new Material(document, name).Id;

        public void SetMaterialAspectByPropertySet(MaterialAspect aspect, ElementId propertySetId)
        {
            ThermalAssetId = propertySetId;
        }
    }

    public class PropertySetElement : Element
    {
        private ThermalAsset thermalAsset;

        private PropertySetElement(Document document, ThermalAsset thermalAsset) : base(document, thermalAsset.Name)
        {
            this.thermalAsset = thermalAsset;
        }

        public static PropertySetElement Create(Document document, ThermalAsset thermalAsset) => new PropertySetElement(document, thermalAsset);

        public ThermalAsset GetThermalAsset() => thermalAsset;

        public void SetThermalAsset(ThermalAsset thermalAsset)
        {
            this.thermalAsset = thermalAsset;
        }
    }

    public class ThermalAsset
    {
        public ThermalAsset(string name, ThermalMaterialType type)
        {
            // The type argument is not kept here, unlike Revit, whose ThermalAsset stores it in
            // its ThermalMaterialType property.
            Name = name;
        }

        public string Name { get; set; }
        public StructuralBehavior Behavior { get; set; }
        public double ThermalConductivity { get; set; }
        public double SpecificHeatOfVaporization { get; set; }
        public double Porosity { get; set; }
        public double Density { get; set; }
        public double Emissivity { get; set; }
        public double Reflectivity { get; set; }
        public double Permeability { get; set; }
        public double ElectricalResistivity { get; set; }
        public double Compressibility { get; set; }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralBehavior
    {
        Isotropic
    }
}

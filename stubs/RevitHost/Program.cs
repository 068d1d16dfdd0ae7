// Stand-in for the CAD host's start: opens a project in memory with the materials given and runs the add-in's
// command as its ribbon button does. It is not the host.
using System;
using System.Globalization;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        /// <summary>RevitHost.exe &lt;project path&gt; &lt;material&gt;[=&lt;conductivity&gt;]...</summary>
        public static void Main(string[] args)
        {
            Console.WriteLine(Run(Open(args)));
        }

        /// <summary>
        /// The project at args[0] with a material for each later argument; "Name=k" gives it its own thermal
        /// property set, named after it, with conductivity k.
        /// </summary>
        public static Document Open(string[] args)
        {
            Document document = new Application().OpenDocumentFile(args[0]);
            for (int i = 1; i < args.Length; i++)
            {
                string[] material = args[i].Split('=');
                ElementId materialId = Material.Create(document, material[0]);
                if (material.Length > 1)
                {
                    ThermalAsset asset = new ThermalAsset(material[0], ThermalMaterialType.Solid);
                    asset.ThermalConductivity = double.Parse(material[1], CultureInfo.InvariantCulture);
                    ((Material)document.GetElement(materialId)).SetMaterialAspectByPropertySet(MaterialAspect.Thermal, PropertySetElement.Create(document, asset).Id);
                }
            }
            return document;
        }

        /// <summary>Runs FixMaterial.Command with the document active, as the ribbon button does.</summary>
        public static Result Run(Document document)
        {
            string message = "";
            return new FixMaterial.Command().Execute(new ExternalCommandData(new UIApplication(new UIDocument(document))), ref message, new ElementSet());
        }
    }
}

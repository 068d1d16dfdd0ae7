// Stand-in for the CAD host's project document (Autodesk.Revit.DB): an in-memory list of elements, written
// from what the add-in calls so that it runs here; it is not the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Analysis;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId();
    }

    public class ElementSet
    {
    }

    public class Element
    {
        protected Element(Document document, string name)
        {
            Name = name;
            document.elements.Add(this);
        }

        public ElementId Id { get; } = new ElementId();

        public string Name { get; }
    }

    public class Document
    {
        internal readonly List<Element> elements = new List<Element>();
        internal Transaction transaction;

        internal Document(Application application, string pathName)
        {
            Application = application;
            PathName = pathName;
            new EnergyDataSettings(this);
        }

        public Application Application { get; }

        /// <summary>The saved project's path; empty for a project never saved.</summary>
        public string PathName { get; }

        public string Title => Path.GetFileNameWithoutExtension(PathName.Replace('\\', '/'));

        public Element GetElement(ElementId id) => elements.Find(element => element.Id == id);

        /// <summary>Deleting a property set that a material still uses as its thermal set posts a warning.</summary>
        public void Delete(ElementId elementId)
        {
            elements.Remove(GetElement(elementId));
            foreach (Material material in new FilteredElementCollector(this).OfClass(typeof(Material)))
            {
                if (material.ThermalAssetId == elementId)
                {
                    PostFailure(FailureSeverity.Warning, "The thermal property set of material " + material.Name + " was deleted.");
                }
            }
        }

        /// <summary>Nothing is deferred here: every change is in place at once.</summary>
        public void Regenerate()
        {
        }

        /// <summary>
        /// Writes the main energy model to folder/name (".xml" added when the name has none); false when the
        /// file can't be written.
        /// </summary>
        public bool Export(string folder, string name, GBXMLExportOptions options)
        {
            EnergyAnalysisDetailModel model = EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(this);
            if (model == null)
            {
                throw new Exceptions.ArgumentException("The document has no energy model to export.");
            }
            XElement gbXml = new XElement("gbXML");
            foreach (var (materialName, setId, asset) in model.materials)
            {
                if (setId != ElementId.InvalidElementId && GetElement(setId) == null)
                {
                    throw new Exceptions.ArgumentException("The thermal property set of material " + materialName + " no longer exists.");
                }
                XElement material = new XElement("Material", new XAttribute("name", materialName));
                if (asset != null)
                {
                    material.Add(new XAttribute("thermalAsset", asset.Name), new XAttribute("conductivity", asset.ThermalConductivity));
                }
                gbXml.Add(material);
            }
            try
            {
                gbXml.Save(Path.Combine(folder, Path.HasExtension(name) ? name : name + ".xml"));
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        internal void PostFailure(FailureSeverity severity, string description)
        {
            transaction.failures.Add(new FailureMessageAccessor(severity, description));
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private List<Element> elements;

        public FilteredElementCollector(Document document)
        {
            elements = document.elements.ToList();
        }

        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(type.IsInstanceOfType).ToList();
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum ExportEnergyModelType
    {
        SpatialElement
    }

    public class GBXMLExportOptions
    {
        public ExportEnergyModelType ExportEnergyModelType { get; set; }
    }
}

/*
 * Makes sure every material in the document has a thermal asset, then rebuilds the energy analysis
 * model and exports it as gbXML to a file the user picks. One Transaction object runs in phases,
 * and each phase is committed before the next Start. The first phase finds or creates a property
 * set named "pusty" and gives its thermal asset to every material that has none. The second phase
 * replaces any existing spatial-element energy model, and MyPreProcessor handles that phase's
 * failures. If the export throws ArgumentException, the model is created again with thermal
 * properties turned off and the export is retried.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace FixMaterial
{
    [Transaction(TransactionMode.Manual)]
    public class Command : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            app.FailuresProcessing += OnFailuresProcessing;
            Document doc = uiDoc.Document;
            // This is the default folder for the save dialog, kept whenever the project folder
            // can't be read below.
            string savePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            //st¹d mo¿na wykryæ czy gbXML ³adnie zostanie wyeksportowany, jak nie to robi takie kodowanie ¿eby gbXML wyeksportowa³ siê bez konstrukcji
            FilteredElementCollector pSetElemCollector = new FilteredElementCollector(doc).OfClass(typeof(PropertySetElement));
            // Every Start on this transaction must be matched by a Commit before the next Start.
            // That holds in the early-return path too.
            Transaction t = new Transaction(doc);
            t.Start("getThermal Asset");
            doc.Regenerate();
            ThermalAsset test = null;
            PropertySetElement pSetElem = null;
            foreach (PropertySetElement pSet in pSetElemCollector)
            {
                if (pSet != null)
                {
                    // The first property set named "pusty" is used, and the break stops the search
                    // there.
                    if (pSet.Name == "pusty")
                    {
                        pSetElem = pSet;
                        try
                        {
                            test = pSetElem.GetThermalAsset();
                            break;
                        }
                        catch
                        {
                            // If the matched set's thermal asset can't be read, a fresh solid
                            // asset is put on that same element, so pSetElem is never left without
                            // one.
                            test = new ThermalAsset("pusty", ThermalMaterialType.Solid);
                            pSetElem.SetThermalAsset(test);
                            break;
                        }

                    }
                }
            }

            // No set named "pusty" exists yet, so one is created around a solid isotropic asset
            // with every physical value set to zero.
            if (pSetElem == null)
            {
                test = new ThermalAsset("pusty", ThermalMaterialType.Solid);
                test.Name = "pusty";
                test.Behavior = StructuralBehavior.Isotropic;
                test.ThermalConductivity = 0;
                test.SpecificHeatOfVaporization = 0;
                test.Porosity = 0;
                test.Density = 0;
                test.Emissivity = 0;
                test.Reflectivity = 0;
                test.Permeability = 0;
                test.ElectricalResistivity = 0;
                test.Compressibility = 0;
                pSetElem = PropertySetElement.Create(doc, test);
            }

            FilteredElementCollector materialCollector = new FilteredElementCollector(doc).OfClass(typeof(Material));
            foreach (Element e in materialCollector)
            {
                Material mat = e as Material;
                // Only materials with no thermal asset get the placeholder, so any existing
                // thermal data is left as it is.
                if (mat.ThermalAssetId == ElementId.InvalidElementId)
                {
                    mat.SetMaterialAspectByPropertySet(MaterialAspect.Thermal, pSetElem.Id);

                }

            }

            // Committing here makes the material assignments part of the model before the energy
            // model is rebuilt from it.
            t.Commit();    
            t.Start("gbxml export");
            // Warnings raised in this phase are deleted and errors are resolved by MyPreProcessor,
            // so Revit does not show failure dialogs.
            t.SetFailureHandlingOptions(t.GetFailureHandlingOptions().SetFailuresPreprocessor(new MyPreProcessor()));

            GBXMLExportOptions gbOptions = new GBXMLExportOptions();
            // Spatial-element mode matches options.EnergyModelType below, so the export uses the
            // same kind of model that is built here.
            gbOptions.ExportEnergyModelType = ExportEnergyModelType.SpatialElement;
            
            // Any old model is removed so that Create below builds a new one from the current
            // materials and settings.
            EnergyAnalysisDetailModel energyAnalysisDetailModel = EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(doc);
            // Determine if there is an existing analytical model
            if (energyAnalysisDetailModel != null)
            {
                // Delete existing analytical model
                doc.Delete(energyAnalysisDetailModel.Id);
            }
            doc.Regenerate();

            EnergyDataSettings energyDataSettings = EnergyDataSettings.GetFromDocument(doc);
            // Thermal properties are included first, and the ArgumentException fallback turns them
            // off again.
            energyDataSettings.IncludeThermalProperties = true;//to mo¿e tutaj pomóc
            energyDataSettings.ExportDefaults = false;

            EnergyAnalysisDetailModelOptions options = new EnergyAnalysisDetailModelOptions();
            options.EnergyModelType = EnergyModelType.SpatialElement;
            // If the model can't be created, the deletion and setting changes are still committed
            // before the command returns Failed.
            try
            {
                EnergyAnalysisDetailModel.Create(doc, options);
            }
            catch
            {
                t.Commit();
                return Result.Failed;
            }
            t.Commit();
            // For an unsaved project PathName is empty and GetDirectoryName throws
            // ArgumentException, so savePath keeps the Documents folder set above.
            try
            {
                savePath = System.IO.Path.GetDirectoryName(doc.PathName);
            }
            catch (System.ArgumentException)
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            string fileName = "";
            string name = "";
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "gbXML (*.xml)|*.xml";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.SupportMultiDottedExtensions = false;
            saveFileDialog.DefaultExt = ".xml";
            // GetDirectoryName returns null for a root path, hence the "" fallback. With savePath
            // "C:\Proj" and title "House", the dialog opens at "C:\Proj\House" and DefaultExt adds
            // ".xml".
            saveFileDialog.FileName = System.IO.Path.Combine(savePath ?? "", doc.Title);
            System.Windows.Forms.DialogResult result = saveFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;
            }
            else
            {
                fileName = null;
            }
            // A cancelled dialog leaves name empty, so the check below skips the export entirely.
            if (fileName != null)
            {
                // doc.Export takes the folder and the file name separately, so the chosen path is
                // split into both.
                name = System.IO.Path.GetFileName(fileName);
                savePath = System.IO.Path.GetDirectoryName(fileName);
            }
            if (savePath != null && name != "")
            {
                try
                {
                    // A false result shows an error dialog, but the command still returns
                    // Succeeded.
                    if (!doc.Export(savePath, name, gbOptions))
                    {
                        TaskDialog.Show("Export do gbXML", "Wyst№piі bі№d, prawdopodobnie uїytkownik nie posiada odpowiednich uprawnieс do folderu w ktуrym znajduje siк projekt programu Revit", TaskDialogCommonButtons.Ok, TaskDialogResult.Ok);
                    }

                }
                catch (Autodesk.Revit.Exceptions.ArgumentException e)
                {
                    // The retry starts from fresh export options, again in spatial-element mode.
                    gbOptions = new GBXMLExportOptions();
                    gbOptions.ExportEnergyModelType = ExportEnergyModelType.SpatialElement;
                    t.Start("wrong one");
                    // With thermal properties off, the new model is built without the material
                    // data that made the first export throw.
                    energyDataSettings.IncludeThermalProperties = false;
                    EnergyAnalysisDetailModel.Create(doc, options);
                    t.Commit();
                    // Only a failure on this second export returns Failed.
                    if (!doc.Export(savePath, name, gbOptions))
                    {
                        return Result.Failed;
                    }
                    TaskDialog.Show("Uwaga", "gbXML nie będzie zawierał materiałów, warstw i typu konstrukcji, jest to spowodowane brakiem dostęmpu do Konstrukcji w projekcie.", TaskDialogCommonButtons.Ok);


                }
            }
            // Succeeded is also returned when the dialog was cancelled or the first export
            // returned false.
            return Autodesk.Revit.UI.Result.Succeeded;
        }


        /// <summary>
        /// Handles failures from every transaction in the application. With no messages it lets
        /// processing continue. In a transaction named "Delete Selection" it resolves every message
        /// and commits. In any other transaction it leaves the failures to Revit's default
        /// processing.
        /// </summary>
        private void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor fa = e.GetFailuresAccessor();

            // inside event handler, get all warnings
            String transactionName = fa.GetTransactionName();

            IList<FailureMessageAccessor> fmas = fa.GetFailureMessages();

            if (fmas.Count == 0)
            {
                // FailureProcessingResult.Continue is used when there is no failure so the failure processor 
                // can continue its internal mechanism
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            if (transactionName.Equals("Delete Selection")) // this application can only successfully delete highlighted elements.
            {
                foreach (FailureMessageAccessor fma in fmas)
                {
                    // The only resolution type allowed by Delete Selection transaction
                    fa.ResolveFailure(fma);
                }
                // FailureProcessingResult.ProceedWithCommit is used to proceed the failure processor with commiting the 
                // pending transaction.
                e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                return;
            }

            // for other transaction, try FailureProcessingResult.Continue.
            e.SetProcessingResult(FailureProcessingResult.Continue);
        }
    }
}

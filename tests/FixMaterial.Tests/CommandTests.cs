/*
 * The tests drive the add-in through RevitHost.Program: Open builds an in-memory project from
 * material arguments, AnswerDialog arms a timer that fills in or cancels the command's save
 * dialog, Run executes FixMaterial.Command, and the assertions then check the materials' thermal
 * sets, the written gbXML file and what reached standard output. The constructor redirects
 * Console.Out into a StringWriter and Dispose restores it and deletes the temporary folder. The
 * stub TaskDialog and any failure left at a commit both print there, so an empty output means
 * nothing was shown to the user.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using RevitHost;
using Xunit;

namespace FixMaterial.Tests
{
    /// <summary>The add-in's jobs run as the host's start runs them, with the dialog answered as a user would.</summary>
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes into its own fresh folder
        /// under the temp path.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

        public CommandTests()
        {
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Directory.Delete(folder, true);
        }

        /// <summary>Once the SaveFileDialog is open, types fileName and clicks Save, or clicks Cancel when fileName is null.</summary>
        private static void AnswerDialog(string fileName)
        {
            // A Windows Forms timer ticks on the UI thread's message loop; it is started before
            // Run, and it polls every 200 ms until a form is open, taking the last one as the
            // dialog.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                if (fileName != null)
                {
                    // The file name box is taken to be the one ComboBox whose style is DropDown.
                    dialog.Controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                }
                // A null fileName clicks Cancel, so the command gets no path.
                dialog.Controls.OfType<Button>().Single(button => button.Text == (fileName != null ? "Save" : "Cancel")).PerformClick();
            };
            timer.Start();
        }

        private static T Find<T>(Document document, string name) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().Single(element => element.Name == name);

        [Fact]
        public void Command_PointsBareMaterialsAtExistingPustySetAndExports()
        {
            // "pusty=0" gives a property set named pusty with conductivity 0, brick gets no
            // thermal set and wood gets its own set with 0.13.
            Document document = Program.Open(new[] { Path.Combine(folder, "project.rvt"), "brick", "wood=0.13", "pusty=0" });
            string file = Path.Combine(folder, "model.xml");
            AnswerDialog(file);

            Assert.Equal(Result.Succeeded, Program.Run(document));

            Assert.Equal(Find<PropertySetElement>(document, "pusty").Id, Find<Material>(document, "brick").ThermalAssetId);
            Assert.Equal(Find<PropertySetElement>(document, "wood").Id, Find<Material>(document, "wood").ThermalAssetId);
            string xml = File.ReadAllText(file);
            Assert.Contains("<Material name=\"brick\" thermalAsset=\"pusty\" conductivity=\"0\" />", xml);
            Assert.Contains("<Material name=\"wood\" thermalAsset=\"wood\" conductivity=\"0.13\" />", xml);
            // Empty output means the zero-conductivity warnings posted when the energy model is
            // built never reached the user.
            Assert.Equal("", output.ToString());
        }

        [Fact]
        public void Command_RedoesExportWithoutThermalDataWhenAThermalSetIsGone()
        {
            Document document = Program.Open(new[] { Path.Combine(folder, "project.rvt"), "brick", "wood=0.13" });
            Transaction transaction = new Transaction(document);
            transaction.Start("Delete");
            document.Delete(Find<PropertySetElement>(document, "wood").Id);
            transaction.Commit();
            // Deleting wood's set in a plain "Delete" transaction prints a warning; clearing it
            // leaves only what the command prints.
            output.GetStringBuilder().Clear();
            string file = Path.Combine(folder, "model.xml");
            AnswerDialog(file);

            Assert.Equal(Result.Succeeded, Program.Run(document));

            // brick's warning comes before wood's error: both are handled, so no failure is left to show.
            Assert.StartsWith("Uwaga: gbXML nie będzie zawierał materiałów", output.ToString());
            // Export writes the thermal attributes only when a material has an asset, and with
            // thermal properties off every asset is null, so this bare element shows that the
            // export was run without thermal data.
            Assert.Contains("<Material name=\"wood\" />", File.ReadAllText(file));
        }

        [Fact]
        public void Command_ExportsNothingWhenCancelledAndReportsAFolderItCannotWrite()
        {
            Document document = Program.Open(new[] { Path.Combine(folder, "project.rvt"), "brick" });
            AnswerDialog(null);
            Assert.Equal(Result.Succeeded, Program.Run(document));
            // After Cancel, no file may appear in the folder and nothing may be printed.
            Assert.Empty(Directory.GetFiles(folder));
            Assert.Equal("", output.ToString());

            // The folder "missing" does not exist, so saving throws DirectoryNotFoundException, an
            // IOException, and the stub's Export returns false; the command then prints its dialog
            // titled "Export do gbXML".
            AnswerDialog(Path.Combine(folder, "missing", "model.xml"));
            Assert.Equal(Result.Succeeded, Program.Run(document));
            Assert.StartsWith("Export do gbXML: Wyst№piі bі№d", output.ToString());
        }

        [Fact]
        public void OnFailuresProcessing_ResolvesOnlyDeleteSelectionFailures()
        {
            Document document = Program.Open(new[] { Path.Combine(folder, "project.rvt"), "brick", "wood=0.13" });
            AnswerDialog(null);
            // Run, even when cancelled, creates the pusty set that the second deletion below
            // removes.
            Program.Run(document);
            Transaction transaction = new Transaction(document);

            transaction.Start("Delete Selection");
            document.Delete(Find<PropertySetElement>(document, "wood").Id);
            transaction.Commit();
            // Under "Delete Selection" the warning is resolved, so nothing is printed.
            Assert.Equal("", output.ToString());

            transaction.Start("Delete");
            document.Delete(Find<PropertySetElement>(document, "pusty").Id);
            transaction.Commit();
            // The same kind of deletion under another transaction name is left alone, and its
            // warning, about brick, which now points at pusty, is printed.
            Assert.Equal("Warning: The thermal property set of material brick was deleted." + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void Extension_ExportsNextToTheSavedProject()
        {
            // A backslash path: Title swaps backslashes for slashes before taking the file name,
            // so the title is "project" and the test expects project.xml in the same folder.
            Document document = Program.Open(new[] { folder + "\\project.rvt", "brick" });

            Assert.True(document.Export(EnergyDataSettings.GetFromDocument(document)));

            Assert.Contains("<Material name=\"brick\" />", File.ReadAllText(Path.Combine(folder, "project.xml")));
        }
    }
}

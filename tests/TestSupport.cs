using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using BrireVel.Common.Branding;
using Xunit;

// The code under test keeps process-wide state (branding, translator cache), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrireVel.Tests
{
    internal static class TestSupport
    {
        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "brirevel-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        private static string _translatorFolder;

        /// <summary>
        /// A translator files folder holding BrireVel.Common's translations, set as TranslatorFilesFolder. The translator
        /// cache lives for the process, so every test that needs translations shares this one folder.
        /// </summary>
        public static string UseTranslatorFolder()
        {
            if (_translatorFolder == null)
            {
                _translatorFolder = NewFolder();
                File.WriteAllText(Path.Combine(_translatorFolder, "BrireVel.Common.StringResources.de.resx"),
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>\n" +
                    "  <data name=\"T_Hello\" xml:space=\"preserve\"><value>Hallo</value></data>\n" +
                    "  <data name=\"T_Shared\" xml:space=\"preserve\"><value>from translator</value></data>\n" +
                    "</root>\n");
            }
            TranslationManager.TranslatorFilesManager.TranslatorFilesFolder = _translatorFolder;
            return _translatorFolder;
        }

        /// <summary>
        /// Forgets the branding that BrandingManager holds for the process, as a new process would.
        /// </summary>
        public static void ResetBranding()
        {
            typeof(BrandingManager).GetField("_branding", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Compiles a branding add-in, BrireVel.Branding.&lt;name&gt;.dll, into a new folder and returns the folder.
        /// Its Branding class keeps the product name it is given and answers GetLocalizedString with "branded " + key.
        /// </summary>
        public static string BuildBrandingAddIn(string name)
        {
            string folder = NewFolder();
            string source = @"
namespace BrireVel.Branding
{
    public class Branding : BrireVel.Common.Branding.DefaultBranding
    {
        private string _product;
        public override string OriginalProduct { get { return _product; } set { _product = value; } }
        public override string GetLocalizedString(string key) { return ""branded "" + key; }
    }
}";
            CompilerParameters parameters = new CompilerParameters();
            parameters.OutputAssembly = Path.Combine(folder, "BrireVel.Branding." + name + ".dll");
            parameters.ReferencedAssemblies.Add(typeof(IBranding).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(System.Drawing.Image).Assembly.Location);
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            Assert.False(results.Errors.HasErrors, results.Errors.Count > 0 ? results.Errors[0].ToString() : "");
            return folder;
        }
    }
}

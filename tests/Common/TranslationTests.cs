/*
 * Checks string lookup across translator resx files, custom texts and branding, the resx reader
 * behind it, the mapping of namespaces and keys to the projects that hold their resources, and the
 * translation of SR(...) expressions. Each test points the translator files at a test folder and
 * resets the shared branding state in the constructor, then clears branding again in Dispose.
 */
using System;
using System.ComponentModel;
using System.IO;
using BrireVel.Common;
using BrireVel.Common.Branding;
using BrireVel.Common.ComponentModel;
using TranslationManager;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class TranslationTests : IDisposable
    {
        public TranslationTests()
        {
            TestSupport.UseTranslatorFolder();
            TestSupport.ResetBranding();
        }

        public void Dispose()
        {
            TestSupport.ResetBranding();
        }

        [Fact]
        public void GetString_TakesTranslatorFilesThenCustomTextsThenBranding()
        {
            BrandingManager.LoadBranding(TestSupport.BuildBrandingAddIn("Strings"), "VORG");
            CustomTextProvider.Instance["T_Shared"] = "custom shared";
            CustomTextProvider.Instance["T_Custom"] = "custom text";

            // T_Shared has both a translator entry and a custom text, and the translator entry
            // wins; T_Custom exists only as a custom text, and T_Other only in the branding
            // add-in.
            Assert.Equal("from translator", StringResources.GetString("T_Shared"));
            Assert.Equal("custom text", StringResources.GetString("T_Custom"));
            Assert.Equal("branded T_Other", StringResources.GetString("T_Other"));
        }

        [Fact]
        public void GetString_ReturnsAnUnknownKeyAsItself()
        {
            BrandingManager.LoadBranding(TestSupport.NewFolder(), "VORG");

            // A key found nowhere comes back unchanged rather than as null.
            Assert.Equal("No such key", StringResources.GetString("No such key"));
        }

        [Fact]
        public void TranslatorFilesManager_ReadsTheProjectsResxFile()
        {
            Assert.Equal("Hallo", TranslatorFilesManager.GetString("T_Hello", "BrireVel.Common"));
            Assert.Null(TranslatorFilesManager.GetString("T_Missing", "Common"));

            // An entry without a value, and a file without entries, give null for their keys.
            string folder = TestSupport.UseTranslatorFolder();
            // File names combine the project name, StringResources and the culture suffix de.
            File.WriteAllText(Path.Combine(folder, "BrireVel.Module.Office.StringResources.de.resx"),
                "<root><data name=\"T_Office\"><value>Büro</value></data><data name=\"T_NoValue\" /></root>");
            File.WriteAllText(Path.Combine(folder, "BrireVel.Module.Imaging.StringResources.de.resx"), "<root />");
            Assert.Null(TranslatorFilesManager.GetString("T_NoValue", "BrireVel.Module.Office"));
            Assert.Null(TranslatorFilesManager.GetString("T_Anything", "BrireVel.Module.Imaging"));
            Assert.Equal("Büro", TranslatorFilesManager.GetString("T_Office", "BrireVel.Module.Office"));
        }

        [Fact]
        public void Project_AliasesRouteToTheProjectHoldingResources()
        {
            Assert.Equal("BrireVel.Common", Project.GetResourceProjectByNamespace("Common").Name);
            Assert.Equal("BrireVel.Module.Office", Project.GetResourceProjectByNamespace("BrireVel.Module.Office").Name);

            Project forms = Array.Find(Project.KnownProjects, p => p.Name == "BrireVel.Module.Medical.Forms");
            Key key = new Key { Name = "Dose", Project = forms, Namespace = string.Empty };
            // A key of the forms project with an empty namespace resolves to the medical module,
            // the project that holds its resources.
            Assert.Equal("BrireVel.Module.Medical", Project.GetResourceProjectByKey(key, Project.KnownProjects).Name);
        }

        [Fact]
        public void Project_UnknownNamespaceThrows()
        {
            Assert.Throws<ApplicationException>(() => Project.GetResourceProjectByNamespace("No.Such.Namespace"));

            Key key = new Key { Name = "Dose", Project = Project.KnownProjects[0], Namespace = "Nowhere" };
            ApplicationException e = Assert.Throws<ApplicationException>(() => Project.GetResourceProjectByKey(key, Project.KnownProjects));
            // The exception message includes the key name.
            Assert.Contains("Key=Dose", e.Message);
        }

        [Fact]
        public void TranslateText_ResolvesSrExpressionsThroughStringResources()
        {
            // An SR expression resolves with a Common. prefix and no assembly, or without the
            // prefix when given the assembly's full name; text holding no SR expression gives
            // null, not the text itself.
            Assert.Equal("Hallo", TranslateInStringResource.TranslateText("Common.SR(T_Hello)", null));
            Assert.Equal("Hallo", TranslateInStringResource.TranslateText("SR(T_Hello)", typeof(StringResources).Assembly.FullName));
            Assert.Null(TranslateInStringResource.TranslateText("plain text", null));
        }

        [Fact]
        public void LocalizedDisplayName_IsTranslatedOnRead()
        {
            DisplayNameAttribute attribute = new LocalizedDisplayNameAttribute("SR(T_Hello)", typeof(StringResources).Assembly.FullName);

            // The display name is translated when it is read; it does not stay the SR expression.
            Assert.Equal("Hallo", attribute.DisplayName);
        }
    }
}

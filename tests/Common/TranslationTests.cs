using System;
using System.ComponentModel;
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

            Assert.Equal("from translator", StringResources.GetString("T_Shared"));
            Assert.Equal("custom text", StringResources.GetString("T_Custom"));
            Assert.Equal("branded T_Other", StringResources.GetString("T_Other"));
        }

        [Fact]
        public void GetString_ReturnsAnUnknownKeyAsItself()
        {
            BrandingManager.LoadBranding(TestSupport.NewFolder(), "VORG");

            Assert.Equal("No such key", StringResources.GetString("No such key"));
        }

        [Fact]
        public void TranslatorFilesManager_ReadsTheProjectsResxFile()
        {
            Assert.Equal("Hallo", TranslatorFilesManager.GetString("T_Hello", "BrireVel.Common"));
            Assert.Null(TranslatorFilesManager.GetString("T_Missing", "Common"));
        }

        [Fact]
        public void Project_AliasesRouteToTheProjectHoldingResources()
        {
            Assert.Equal("BrireVel.Common", Project.GetResourceProjectByNamespace("Common").Name);
            Assert.Equal("BrireVel.Module.Office", Project.GetResourceProjectByNamespace("BrireVel.Module.Office").Name);

            Project forms = Array.Find(Project.KnownProjects, p => p.Name == "BrireVel.Module.Medical.Forms");
            Key key = new Key { Name = "Dose", Project = forms, Namespace = string.Empty };
            Assert.Equal("BrireVel.Module.Medical", Project.GetResourceProjectByKey(key, Project.KnownProjects).Name);
        }

        [Fact]
        public void Project_UnknownNamespaceThrows()
        {
            Assert.Throws<ApplicationException>(() => Project.GetResourceProjectByNamespace("No.Such.Namespace"));

            Key key = new Key { Name = "Dose", Project = Project.KnownProjects[0], Namespace = "Nowhere" };
            ApplicationException e = Assert.Throws<ApplicationException>(() => Project.GetResourceProjectByKey(key, Project.KnownProjects));
            Assert.Contains("Key=Dose", e.Message);
        }

        [Fact]
        public void TranslateText_ResolvesSrExpressionsThroughStringResources()
        {
            Assert.Equal("Hallo", TranslateInStringResource.TranslateText("Common.SR(T_Hello)", null));
            Assert.Equal("Hallo", TranslateInStringResource.TranslateText("SR(T_Hello)", typeof(StringResources).Assembly.FullName));
            Assert.Null(TranslateInStringResource.TranslateText("plain text", null));
        }

        [Fact]
        public void LocalizedDisplayName_IsTranslatedOnRead()
        {
            DisplayNameAttribute attribute = new LocalizedDisplayNameAttribute("SR(T_Hello)", typeof(StringResources).Assembly.FullName);

            Assert.Equal("Hallo", attribute.DisplayName);
        }
    }
}

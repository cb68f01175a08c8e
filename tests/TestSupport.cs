using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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
        /// Compiles C# source into an assembly at path, referencing BrireVel.Common and System.Drawing.
        /// </summary>
        public static void Compile(string path, string source, params string[] embeddedResources)
        {
            CompilerParameters parameters = new CompilerParameters();
            parameters.OutputAssembly = path;
            parameters.GenerateExecutable = path.EndsWith(".exe");
            parameters.ReferencedAssemblies.Add(typeof(IBranding).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(System.Drawing.Image).Assembly.Location);
            parameters.EmbeddedResources.AddRange(embeddedResources);
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            Assert.False(results.Errors.HasErrors, results.Errors.Count > 0 ? results.Errors[0].ToString() : "");
        }

        /// <summary>
        /// Runs action while a timer answers every modal window it opens: answer (when given) sees the window
        /// first, then the window is closed. Returns the titles of the windows seen.
        /// </summary>
        public static List<string> AnswerDialogs(Action action, Action<Form> answer = null)
        {
            List<string> titles = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                    {
                        titles.Add(form.Text);
                        if (answer != null)
                            answer(form);
                        if (!form.IsDisposed && form.Visible)
                            form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return titles;
        }

        /// <summary>
        /// Serves the given paths on 127.0.0.1 with their Content-Length, as a web server does, until disposed; requested paths are recorded.
        /// </summary>
        public sealed class LocalServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly string BaseUrl;
            public readonly List<string> Requests = new List<string>();

            public LocalServer(Dictionary<string, byte[]> files)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = "http://127.0.0.1:" + port + "/";
                _listener.Prefixes.Add(BaseUrl);
                _listener.Start();
                new Thread(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = _listener.GetContext(); } catch { return; }
                        string path = context.Request.Url.AbsolutePath;
                        lock (Requests) Requests.Add(path);
                        byte[] body;
                        context.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
                        if (body != null)
                        {
                            context.Response.ContentLength64 = body.Length;
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                _listener.Close();
            }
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
            Compile(Path.Combine(folder, "BrireVel.Branding." + name + ".dll"), source);
            return folder;
        }
    }
}

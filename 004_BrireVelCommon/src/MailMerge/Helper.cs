/*
 * Finds a type by name, trying Type.GetType first and then each loaded assembly, returning the
 * first match or null. It also applies a semicolon-separated page setup string to a PrintDocument,
 * with fields in this order: paper kind, width, height, bottom, top, left and right margins, then
 * landscape.
 */
using System;
using System.Drawing.Printing;

namespace BrireVel.Common.MailMerge
{
    public sealed class Helper
    {
        public static Type GetType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null) return type;
            // Assemblies are tried in the order returned, and the first one holding the name wins.
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = a.GetType(typeName, false, false);
                if (type != null)
                    return type;
            }
            return null;
        }

        public static void SetPrintDocumentPageSettings(PrintDocument printDocument, MailMergeParameter pageSetupParameter)
        {
            if (pageSetupParameter == null || pageSetupParameter.Source == null || printDocument == null) return;

            string[] p = pageSetupParameter.Source.Split(";".ToCharArray());

            PaperKind psK = PaperKind.Custom;
            try
            {
                // If the first field is not a number, psK stays Custom, so fields 1 and 2 supply
                // the size.
                psK = (PaperKind)Convert.ToInt32(p[0]);
            }
            catch { 
            }

            PaperSize ps = null;
            if (printDocument.PrinterSettings.PaperSizes != null)
            {
                foreach (PaperSize p1 in printDocument.PrinterSettings.PaperSizes)
                {
                    // There is no break, so the last matching printer size is kept.
                    if (p1.Kind == psK)
                        ps = p1;
                }
            }

            if (ps == null)
                ps = new PaperSize("Name", Convert.ToInt32(p[1]), Convert.ToInt32(p[2]));

            if (ps.Kind == PaperKind.Custom)
            {
                ps.Width = Convert.ToInt32(p[1]);
                ps.Height = Convert.ToInt32(p[2]);
            }
            printDocument.DefaultPageSettings.PaperSize = ps;

            printDocument.DefaultPageSettings.Margins.Bottom = Convert.ToInt32(p[3]);
            printDocument.DefaultPageSettings.Margins.Top = Convert.ToInt32(p[4]);
            printDocument.DefaultPageSettings.Margins.Left = Convert.ToInt32(p[5]);
            printDocument.DefaultPageSettings.Margins.Right = Convert.ToInt32(p[6]);

            // Only the exact text True gives landscape, while true or any other value gives
            // portrait.
            printDocument.DefaultPageSettings.Landscape = p[7] == "True";
        }
    }
}

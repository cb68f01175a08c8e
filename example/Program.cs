/*
 * Builds an order table from the command line, merges it with a customer name into template.txt
 * through MailMerger, prints the merged letter and then writes the same table to a CSV file. The
 * arguments are the CSV path, the customer and one or more item:quantity pairs. The exit code is 0
 * on success and 1 on a usage error.
 */
using System;
using System.Data;
using System.IO;
using BrireVel.Common;
using BrireVel.Common.MailMerge;

namespace BrireVel.Example
{
    /// <summary>
    /// Merges template.txt with the customer and the order lines given on the command line, prints the
    /// letter and writes the merged lines to a CSV file.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                return Usage();
            }

            DataTable orders = new DataTable("Orders");
            orders.Columns.Add("Item");
            orders.Columns.Add("Quantity", typeof(int));
            for (int i = 2; i < args.Length; i++)
            {
                string[] parts = args[i].Split(':');
                int quantity;
                // A pair must split into exactly two parts with an integer quantity: "pen:3" is
                // accepted, while "pen" or "a:b:3" stop the program before anything is written.
                if (parts.Length != 2 || !int.TryParse(parts[1], out quantity))
                {
                    return Usage();
                }
                orders.Rows.Add(parts[0], quantity);
            }

            // The template is read from the program's folder, not from the current directory.
            TextMailMergeTarget target = new TextMailMergeTarget(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "template.txt")));
            using (MailMerger merger = new MailMerger(target))
            {
                merger.Parameters.Add(new MailMergeParameter("Customer", "System.String", args[1]));
                merger.Parameters.Add(new MailMergeParameter("Orders", "System.Collections.ICollection", orders.DefaultView));
                merger.Merge();
                Console.Write(target.Result);
            }

            CsvWriter.WriteToFile(args[0], orders, true, false);
            Console.WriteLine("Wrote {0} rows to {1}", orders.Rows.Count, args[0]);
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Example <csv file> <customer> <item>:<quantity> ...");
            return 1;
        }
    }
}

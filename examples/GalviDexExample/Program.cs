/*
 * Runs one example routine, chosen by the first command-line word, and returns that routine's
 * result as the process exit code. A missing or unknown word prints the usage line instead and
 * gives 1.
 */
using System;

namespace GalviDexExample
{
    /// <summary>Reaches each library job with one short call, chosen by the first word.</summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment, and some routines, such as
        /// Forms.RCSettings, open dialogs.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // With no arguments the word is "", which matches no case and falls through to the
            // usage message.
            string word = args.Length > 0 ? args[0] : "";
            switch (word)
            {
                // Only geo and dxf get a single file path. Every other routine gets the whole
                // array, so args[0] is still the word and its own arguments start at args[1].
                case "geo": return Shapes.Geo(args[1]);
                case "dxf": return Shapes.Dxf(args[1]);
                case "settings": return Data.Settings(args);
                case "licences": return Data.Licences(args);
                case "datapaths": return Data.DataPaths(args);
                case "rcsettings": return Forms.RCSettings(args);
                case "validate": return Forms.Validate(args);
                case "version": return Forms.Version(args);
                case "toollist": return EntitiesB.ToolList(args);
                case "toolparts": return EntitiesB.ToolParts(args);
                case "cutdata": return EntitiesB.CutData(args);
                case "partdefaults": return EntitiesB.PartDefaults(args);
                case "rules": return EntitiesB.Rules(args);
                case "owners": return EntitiesB.Owners(args);
                case "user": return EntitiesA.User(args);
                case "book": return EntitiesA.Book(args);
                case "drawing": return EntitiesC.Drawing(args);
                case "realpath": return EntitiesC.RealPath(args);
                case "print": return EntitiesC.Print(args);
                case "jobsteps": return EntitiesC.JobSteps(args);
                case "duplo": return EntitiesC.Duplo(args);
                case "netto": return EntitiesC.Netto(args);
                case "search": return Dialogs.Search(args);
                case "combos": return Dialogs.Combos(args);
                case "experts": return Dialogs.Experts(args);
                case "machine": return Dialogs.Machine(args);
                // String switch cases compare exactly, so "Geo" or "GEO" also ends here.
                default:
                    Console.Error.WriteLine("usage: GalviDexExample.exe WORD [ARGS]");
                    return 1;
            }
        }
    }
}

using System;
using System.IO;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.WTCAMInterface.Configuration;

namespace GalviDex.WTCAMInterface
{
    /// <summary>What one run exports.</summary>
    public enum ExportType
    {
        None,
        Tool,
        List,
        Machine
    }

    /// <summary>What the exported tool ID is: the tool number, or its alternative code (Tools.OldName).</summary>
    public enum ToolIDType
    {
        Nr,
        altCode
    }

    /// <summary>
    /// The files of the interface beside the program.
    /// </summary>
    public static class WTCAMIO
    {
        /// <summary>The shape program, which draws the tool assemblies as &lt;Nr&gt;.dxf or .geo.</summary>
        public static string WTShapeExePath
        {
            get { return Path.Combine(WTIO.WTApplicationRootDirectory, "WTShape.exe"); }
        }
    }

    /// <summary>
    /// The program WTCAMInterface, as NX's tool journal starts it:
    /// <code>WTCAMInterface.exe /DB database /O OutputPath [/UM UserModelsPath] (/T toolNr | /L listNr | /LI listIdent | /M machineNr)
    /// [/Q] [/SCD] [/ITF] [/TID Nr|altCode]</code>
    /// OutputPath holds the journal's NXDirectories file and the interface's NXConfiguration.xml;
    /// the tool shapes are drawn into UserModelsPath (OutputPath by default). /Q runs without
    /// dialogs, /SCD lets the user choose the cutting data, /ITF redraws shapes already
    /// transferred, /TID altCode sets the tool's ID to its alternative code. Exit codes: 0 done
    /// (a cancelled dialog too), 1 shape progress cancelled, 2 shape error, 3 any other error.
    /// </summary>
    public static class WTCAMInterfaceApp
    {
        public class Arguments
        {
            public string database, outputPath, userModelsPath, tool, list, listIdent, machine;
        }

        public static bool Quiet;
        public static string AppBaseName = "WTCAMInterface";
        public static ToolIDType TIDType;
        public static bool SelectCutData;
        public static ExportType ExportAs;
        public static bool Ignore_TransferredFlag;
        public static Arguments parsedArgs;
        public static WTDataProvider wtDP;

        [STAThread]
        public static int Main(string[] args)
        {
            AppBaseName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            Quiet = Array.Exists(args, a => a.Equals("/Q", StringComparison.OrdinalIgnoreCase));
            IFDataGenerator gen = new CAMDataGenerator();
            try
            {
                // A switch not known here goes to the generator's hook, which does the whole run.
                if (!ParseArgs(args) && gen.HandleNonStandardArgs(args))
                    return 0;
                if (ExportAs == ExportType.None || parsedArgs.database == null || parsedArgs.outputPath == null)
                    throw new WTException("Usage: " + AppBaseName + " /DB database /O OutputPath [/UM UserModelsPath] (/T toolNr | /L listNr | /LI listIdent | /M machineNr) [/Q] [/SCD] [/ITF] [/TID Nr|altCode]");

                wtDP = WTDataProvider.WTDP = new WTOleDbDataProvider(parsedArgs.database);
                // The shape program this interface starts reads the same database.
                Environment.SetEnvironmentVariable("LANRINOR_DB", Path.GetFullPath(parsedArgs.database));
                NXConfiguration.Load(Path.Combine(parsedArgs.outputPath, NXConfiguration.FileName));
                // Full paths: the shape program runs in the user models folder.
                gen.SetEnvironment(wtDP, Path.GetFullPath(parsedArgs.outputPath), Path.GetFullPath(parsedArgs.userModelsPath ?? parsedArgs.outputPath), WTIO.WTApplicationRootDirectory);
                switch (ExportAs)
                {
                    case ExportType.Tool:
                        gen.generateTool(parsedArgs.tool);
                        break;
                    case ExportType.List:
                        if (parsedArgs.listIdent != null)
                            gen.generateListByIdent(parsedArgs.listIdent);
                        else
                            gen.generateList(parsedArgs.list);
                        break;
                    case ExportType.Machine:
                        gen.generateMachine(parsedArgs.machine);
                        break;
                }
                gen.generateExchangeFiles();
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                if (!Quiet)
                    MessageBox.Show(e.Message, AppBaseName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 3;
            }
            finally
            {
                if (wtDP != null)
                    wtDP.Dispose();
                wtDP = null;
            }
        }

        /// <summary>
        /// Sets the run's flags from the command line; false at a switch not known here.
        /// </summary>
        private static bool ParseArgs(string[] args)
        {
            parsedArgs = new Arguments();
            ExportAs = ExportType.None;
            TIDType = ToolIDType.Nr;
            SelectCutData = Ignore_TransferredFlag = false;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i].ToUpperInvariant())
                {
                    case "/DB": parsedArgs.database = value; i++; break;
                    case "/O": parsedArgs.outputPath = value; i++; break;
                    case "/UM": parsedArgs.userModelsPath = value; i++; break;
                    case "/T": parsedArgs.tool = value; ExportAs = ExportType.Tool; i++; break;
                    case "/L": parsedArgs.list = value; ExportAs = ExportType.List; i++; break;
                    case "/LI": parsedArgs.listIdent = value; ExportAs = ExportType.List; i++; break;
                    case "/M": parsedArgs.machine = value; ExportAs = ExportType.Machine; i++; break;
                    case "/TID": TIDType = (ToolIDType)Enum.Parse(typeof(ToolIDType), value, true); i++; break;
                    case "/Q": break;
                    case "/SCD": SelectCutData = true; break;
                    case "/ITF": Ignore_TransferredFlag = true; break;
                    default: return false;
                }
            }
            return true;
        }
    }
}

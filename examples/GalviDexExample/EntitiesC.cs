using System;
using System.IO;
using System.Linq;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;

namespace GalviDexExample
{
    /// <summary>Platform entities C: drawing options, data paths, printing, jobs, on the database file DB.</summary>
    static class EntitiesC
    {
        /// <summary>drawing DIR: reads DIR/WTComp.xml (made from WTComp.default.xml if missing), switches the
        /// cutting-length measurement, writes it back and prints the import options of the field Drawing.</summary>
        public static int Drawing(string[] args)
        {
            var file = Path.Combine(args[1], DrawingXMLConfig.ConfigFileName);
            if (!File.Exists(file))
                File.Copy(Path.Combine(WTIO.WTApplicationRootDirectory, DrawingXMLConfig.DefaultConfigFileName), file);
            var config = new DrawingXMLConfig(args[1]);
            config.Load(DrawingXMLConfig.ConfigFileName);
            var options = config.GetOptions("import", "Drawing");
            config.CuttingMeasurement = !config.CuttingMeasurement;
            config.Save(options);
            config.Load(DrawingXMLConfig.ConfigFileName);
            Console.WriteLine("clength_measurement={0}; import options of Drawing:{1}", config.CuttingMeasurement, config.GetOptions("import", "Drawing"));
            return 0;
        }

        /// <summary>realpath DB PATH: sets up the data paths (workstation 1) and resolves the placeholder
        /// [FileServerPath] in PATH.</summary>
        public static int RealPath(string[] args)
        {
            WTDataProvider.WTDP = new WTOleDbDataProvider(args[1]);
            DataPathHelper.InitAll(1);
            Console.WriteLine("{0} -> {1}", args[2], DataPathHelper.RealPath(args[2]));
            return 0;
        }

        /// <summary>print DB REPORT ID...: puts the ids into table IDList and starts the reporting program
        /// (DB's folder/WT-Reporting/WT-Reporting.exe) for report root\REPORT.</summary>
        public static int Print(string[] args)
        {
            var wtdp = WTDataProvider.WTDP = new WTOleDbDataProvider(args[1]);
            WTPrint.Print(wtdp, args.Skip(3).Select(int.Parse).ToList(), args[2]);
            Console.WriteLine("IDList: {0}", string.Join(", ", wtdp.OpenDataTable("SELECT ID FROM IDList").Rows.Cast<System.Data.DataRow>().Select(r => r["ID"])));
            return 0;
        }

        /// <summary>jobsteps DB: each job template with its steps and the step that follows each.</summary>
        public static int JobSteps(string[] args)
        {
            var wtdp = WTDataProvider.WTDP = new WTOleDbDataProvider(args[1]);
            foreach (System.Data.DataRow r in wtdp.OpenDataTable("SELECT ID FROM JobMaster").Rows)
            {
                var master = new JobMaster(wtdp, Convert.ToInt64(r["ID"]));
                master.FillData();
                Console.WriteLine("{0} ({1}):", master.Name, master.JobType);
                foreach (var step in master.JobSteps)
                {
                    var jst = new JobStepType(wtdp, step.JobMasterId, step.JobStep);
                    jst.FillData();
                    Console.WriteLine("  step {0} -> {1}", jst.JobStepStr, jst.GetNextStep());
                }
            }
            return 0;
        }
    }
}

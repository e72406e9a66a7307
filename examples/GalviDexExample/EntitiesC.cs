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
            Data.Open(args[1]);
            DataPathHelper.InitAll(1);
            Console.WriteLine("{0} -> {1}", args[2], DataPathHelper.RealPath(args[2]));
            return 0;
        }

        /// <summary>print DB REPORT ID...: puts the ids into table IDList and starts the reporting program
        /// (DB's folder/WT-Reporting/WT-Reporting.exe) for report root\REPORT.</summary>
        public static int Print(string[] args)
        {
            var wtdp = Data.Open(args[1]);
            WTPrint.Print(wtdp, args.Skip(3).Select(int.Parse).ToList(), args[2]);
            Console.WriteLine("IDList: {0}", string.Join(", ", wtdp.OpenDataTable("SELECT ID FROM IDList").Rows.Cast<System.Data.DataRow>().Select(r => r["ID"])));
            return 0;
        }

        /// <summary>jobsteps DB: each job template with its steps and the step that follows each.</summary>
        public static int JobSteps(string[] args)
        {
            var wtdp = Data.Open(args[1]);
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

        /// <summary>duplo DB TOOLNR: a new copy of the tool (next duplo number, in the tool crib), read back; a job
        /// with it at machine location 3, and the status texts of the job's step and of the step that follows it in
        /// the location's job template.</summary>
        public static int Duplo(string[] args)
        {
            var wtdp = Data.Open(args[1]);
            ZendaViaApplication.appUser = new AppUser { Name = Environment.UserName };
            var duplo = ToolDuplo.GetNewInstance(wtdp, int.Parse(args[2]));
            duplo.DBInsert();
            var copy = new ToolDuplo(wtdp, duplo.ID);
            copy.FillData();
            Console.WriteLine("{0}, T{1}, tool life {2}, at location {3}", copy, copy.T, copy.ToolLifeString, copy.CurLoc);

            var job = new Job(wtdp) { OrderNo = "A-" + copy.ID, MLocationId = 3, Qty = 1, Status = 10 };
            job.DBInsert();
            new JobDuplos(wtdp, 0) { JobId = job.IDAsInt, DuploId = copy.IDAsInt }.DBInsert();
            var master = new JobMaster(wtdp, job.MLocation.JobMasterId);
            master.FillData();
            var step = new JobStepType(wtdp, master.NrAsInt, job.Status);
            step.FillData();
            int next = step.GetNextStep();
            GalviDex.Platform.WTProcess.Base.InitializeStandardTexts();
            Console.WriteLine("Job {0} ({1}) at {2}, template '{3}': step {4} '{5}', next step {6} '{7}'", job.ID, job.OrderNo, job.MLocation.Name, master.Name,
                job.Status, GalviDex.Platform.WTProcess.Base.GetStatusText(master.JobType, job.Status, GalviDex.Platform.WTProcess.COMPLETION.Done),
                next, GalviDex.Platform.WTProcess.Base.GetStatusText(master.JobType, next, GalviDex.Platform.WTProcess.COMPLETION.Pending));
            return 0;
        }

        /// <summary>netto DB TOOLLISTNR [SITENR]: for each copy of the tools of the tool list, the parts and inserts its
        /// tool needs, against stock and availability at the site (default 1).</summary>
        public static int Netto(string[] args)
        {
            var wtdp = Data.Open(args[1]);
            LocalSettings.GetInstance().SiteNr = args.Length > 3 ? int.Parse(args[3]) : 1;
            var duplos = new NettoCalcDuploList(wtdp, ToolList.GetToolNrList(int.Parse(args[2])));
            duplos.Load();
            foreach (var duplo in duplos)
            {
                Console.WriteLine(duplo);
                foreach (var part in duplo.RequiredParts)
                    Console.WriteLine("  part   {0}", part);
                foreach (var part in duplo.RequiredInserts)
                    Console.WriteLine("  insert {0}", part);
            }
            return 0;
        }
    }
}

/*
 * Holds one job template from the JobMaster table: its job type, report, printer, preset and
 * unload settings, and the list of its job steps. The step list is created in the constructor for
 * the same id. The ID setter keeps it pointing at the template, it is reloaded after each row
 * fill, and it is deleted before the template row itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("JobMaster", "ID")]
    public class JobMaster : WTEntity, ITempSettingBound, ISettingBound
    {
        #region database columns

        /// <summary>
        /// Auto-assigned unique ID
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public long ID
        {
            get { return this.Nr; }
            set
            {
                // Reassigning the ID re-targets the embedded step list. Convert.ToInt32 throws
                // OverflowException for ids beyond int range.
                this.Nr = value;
                // JobSteps is created only in the constructor body, so this check covers any
                // assignment made before that.
                if (JobSteps != null)
                    JobSteps.ParentId = Convert.ToInt32(value);
            }
        }

        [DBFieldString]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Name;

        /// <summary>
        /// An undefined stored value is not rejected here. JobStepType.GetNextStep treats it as
        /// easy.
        /// </summary>
        [DBFieldInt(DefaultValue = JTNr.easy)]
        public JTNr JobType
        {
            get { return _JobType; }
            set { _JobType = value; }
        }
        private JTNr _JobType;

        [DBFieldString]
        public string ToolListReport
        {
            get { return _ToolListReport; }
            set { _ToolListReport = value; }
        }
        private string _ToolListReport;

        [DBFieldString]
        public string ToolListPrinter
        {
            get { return _ToolListPrinter; }
            set { _ToolListPrinter = value; }
        }
        private string _ToolListPrinter;

        [DBFieldBool(DefaultValue = true)]
        public bool UseDefaultPrinter
        {
            get { return _UseDefaultPrinter; }
            set { _UseDefaultPrinter = value; }
        }
        private bool _UseDefaultPrinter;

        [DBFieldBool(DefaultValue = false)]
        public bool Preset
        {
            get { return _Preset; }
            set { _Preset = value; }
        }
        private bool _Preset;

        [DBFieldBool(DefaultValue = false)]
        public bool DelPresetFile
        {
            get { return _DelPresetFile; }
            set { _DelPresetFile = value; }
        }
        private bool _DelPresetFile;

        [DBFieldString]
        public string UnloadReport
        {
            get { return _UnloadReport; }
            set { _UnloadReport = value; }
        }
        private string _UnloadReport;

        [DBFieldBool(DefaultValue = true)]
        public bool AutoUnload
        {
            get { return _AutoUnload; }
            set { _AutoUnload = value; }
        }
        private bool _AutoUnload;
        #endregion
        /// <summary>
        /// Made by every constructor; the parameterless one uses the default data provider.
        /// </summary>
        public SimplestJobStepsList JobSteps; // embedded List of the job steps
        #region konstruktoren
        public JobMaster()
            : this(null, 0)
        {
        }

        public JobMaster(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
            // The step list uses the same provider and id as the template, so it selects the steps
            // with that JobMasterId.
            JobSteps = new SimplestJobStepsList(WTDP, _activeNr);
        }
        #endregion
        public override void FillDataFromSource(DataRow dr)
        {
            base.FillDataFromSource(dr);
            // Steps load after the base fill, so the list query uses the ParentId the ID setter
            // has set from the loaded row.
            JobSteps.Load();
        }

        public override int DBDelete()
        {
            // The steps are deleted first. If the base delete then fails, the template row remains
            // without steps.
            JobSteps.DBRemoveAll();
            return base.DBDelete();
        }

        public override string ToString()
        {
            return String.Format("{0} instance: Id={1}, Name='{2}', JobType={3}, Preset={4}, JobSteps=array[{5}] of JobStepsType...", GetType().Name, ID, Name, JobType, Preset, JobSteps.Count);
        }

        public string SettingName()
        {
            // The same settings key is returned for every instance.
            return "ActiveJobMasterId";
        }
    }
}

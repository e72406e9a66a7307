/*
 * Describes the rows of the JobSteps table and the order in which a job may pass through them.
 * SimplestJobStepType carries only the master id and step number, and its row is selected by that
 * pair. JobStepType adds the pre- and post-command settings and the static step sequences per job
 * type. GetNextStep and IsLegal use these sequences to decide which step may follow.
 * SimplestJobStepsList holds every step of one JobMaster, loading them by ParentId and deleting
 * them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("JobSteps", "ID")]
    [DBMetaDescriptor(typeof(JobStepTypeMetaDescriptor))]
    public class SimplestJobStepType : WTEntity
    {
        #region Database I/O
        /// <summary>
        /// Replaces the default select so that a step is looked up by JobMasterId and JobStep
        /// rather than by its key. Deletes still go by Id.
        /// </summary>
        private class JobStepTypeMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public JobStepTypeMetaDescriptor(WTDataProvider wtdp) : base(wtdp) { }

            /// <summary>
            /// If several rows share the pair, they come back in ascending key order.
            /// </summary>
            protected override string GetSelectQuery() { return string.Format("SELECT {0} FROM {1} WHERE ((JobMasterId=@JobMasterId) AND (JobStep=@JobStep)) ORDER BY {2};", GetFieldsAsString("", false, false, false), TableName, KeyName); }
            protected override string[] GetSelectParamNames() { return GetFieldsAsArray("JobMasterId, JobStep"); }
            protected override string[] GetDeleteParamNames() { return GetFieldsAsArray("Id"); }
        }
        #endregion

        [DBFieldLong(Autonumber = true)]
        public long ID
        {
            get { return Nr; }
            set { Nr = value; }
        }

        [DBFieldInt]
        public int JobMasterId
        {
            get { return _JobMasterId; }
            set { _JobMasterId = value; }
        }
        private int _JobMasterId;

        [DBFieldInt]
        public int JobStep // en_num_JobSteps
        {
            get { return _JobStep; }
            set { _JobStep = value; }
        }
        private int _JobStep;

        public SimplestJobStepType()
            : base(null, 0)
        { }

        protected SimplestJobStepType(GalviDex.Base.WTDataProvider _wtdp, long _activeNr = 0)
            : base(_wtdp, _activeNr)
        { }
        
        /// <summary>
        /// Leaves the key at 0 and sets the pair that the custom select uses, so the step can be
        /// loaded without knowing its ID.
        /// </summary>
        public SimplestJobStepType(GalviDex.Base.WTDataProvider _wtdp, int jobMasterId, int jobStep)
            : base(_wtdp, 0)
        {
            JobMasterId = jobMasterId;
            JobStep = jobStep;
        }
        protected override void AssignValuesToSelectParameters()
        {
            AssignValueToCommandParameter(SelectCommand, "JobMasterId", null);
            AssignValueToCommandParameter(SelectCommand, "JobStep", null);
        }

        /// <summary>
        /// Returns the JobStep value as two-digit string.
        /// </summary>
        public string JobStepStr { get { return this.JobStep.ToString("00"); } } 

        public override string ToString()
        {
            return String.Format("{0} instance: Id={1}, JobMasterID='{2}', JobStep='{3}'...", GetType().Name, ID, JobMasterId, JobStep);
        }
    }

    [DBTable("JobSteps", "ID")]
    public class JobStepType : SimplestJobStepType
    {
        // we use a dictionary statically to remember the lists for the different jobTypes
        public static Dictionary<JTNr, List<int>> JobStepLists = InitializeJobStepLists();

        /// <summary>
        /// Lists every step value. The full job type uses the same numbers but in its own List
        /// instance.
        /// </summary>
        public static List<int> AllJobStepsList = new List<int>( new int[] { 0, 10, 20,
                                                                            30, 40, 50,
                                                                            60, 70, 80} );

        // Dictionary of JobStepLists according to JobType
        private static Dictionary<JTNr, List<int>>InitializeJobStepLists() 
        {
            // The capacity is sized to the number of JTNr names.
            Dictionary<JTNr, List<int>> dict = new Dictionary<JTNr, List<int>>(Enum.GetNames(typeof(JTNr)).Length);
            // easy skips 20, 30, 40 and 70.
            dict.Add(JTNr.easy, new List<int>( new int[] {0, 10,
                                                               50, 60, 80}) );
            // brutto and netto both skip only 20. The two lists are equal but separate instances.
            dict.Add(JTNr.brutto, new List<int>( new int[] {0, 10,
                                                              30, 40, 50,
                                                              60, 70, 80} ));
            dict.Add(JTNr.netto, new List<int>( new int[] {0, 10,
                                                             30, 40, 50,
                                                             60, 70, 80} ));
            dict.Add(JTNr.full, new List<int>( new int[] {0, 10, 20,
                                                              30, 40, 50,
                                                              60, 70, 80} ));
            return dict;
        }

        [DBFieldBool(DefaultValue = false)]
        public bool AutoNext
        {
            get { return _AutoNext; }
            set { _AutoNext = value; }
        }
        private bool _AutoNext;

        [DBFieldString]
        public string PreCmd
        {
            get { return _PreCmd; }
            set { _PreCmd = value; }
        }
        private string _PreCmd;

        [DBFieldString]
        public string PreParam
        {
            get { return _PreParam; }
            set { _PreParam = value; }
        }
        private string _PreParam;

        [DBFieldBool(DefaultValue = true)]
        public bool PreHalt
        {
            get { return _PreHalt; }
            set { _PreHalt = value; }
        }
        private bool _PreHalt;

        [DBFieldBool(DefaultValue = false)]
        public bool PreHidden
        {
            get { return _PreHidden; }
            set { _PreHidden = value; }
        }
        private bool _PreHidden;

        [DBFieldString]
        public string PostCmd
        {
            get { return _PostCmd; }
            set { _PostCmd = value; }
        }
        private string _PostCmd;

        [DBFieldString]
        public string PostParam
        {
            get { return _PostParam; }
            set { _PostParam = value; }
        }
        private string _PostParam;

        [DBFieldBool(DefaultValue = true)]
        public bool PostErr
        {
            get { return _PostErr; }
            set { _PostErr = value; }
        }
        private bool _PostErr;

        [DBFieldBool(DefaultValue = false)]
        public bool PostHidden
        {
            get { return _PostHidden; }
            set { _PostHidden = value; }
        }
        private bool _PostHidden;

        #region konstruktoren
        public JobStepType()
        {
        }

        public JobStepType(GalviDex.Base.WTDataProvider _wtdp)
            : base(_wtdp, 0)
        { }

        public JobStepType(GalviDex.Base.WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        { }
        public JobStepType(GalviDex.Base.WTDataProvider _wtdp, int jobMasterId, int jobStep)
            : base(_wtdp, 0)
        {
            JobMasterId = jobMasterId;
            JobStep = jobStep;
        }
        #endregion

        public override string ToString()
        {
            return String.Format("{0} instance: Id={1}, JobMasterID='{2}', JobStep='{3}'...", GetType().Name, ID, JobMasterId, JobStep);
        }

        /// <summary>
        /// Liefert die fuer den Job nächste JobStep-ID;
        /// falls dieser JobStep der letzte ist liefert die Funktion -1
        /// </summary>
        /// <returns></returns>
        public int GetNextStep()
        {
            // Loads the master to get its JobType; an undefined JobType falls back to easy.
            JobMaster jobMaster = new JobMaster(WTDP, JobMasterId);
            // Every call reads the master from the database to get its current JobType.
            jobMaster.FillData(true);
            JTNr jobtype = JTNr.easy;
            // An undefined JobType falls back to easy, the same default that GetList applies.
            if (Enum.IsDefined(typeof(JTNr), jobMaster.JobType))
                jobtype = jobMaster.JobType;
            return GetNextStep((int)jobtype, JobStep);
        }

        /// <summary>
        /// Liefert fuer den Jobtyp den Jobschritt der dem gegebenen Schritt folgt.
        /// Falls der Schritt der letzte ist wird -1 zurueckgegeben
        /// </summary>
        /// <param name="forJobType"></param>
        /// <param name="aktStep"></param>
        /// <returns></returns>
        public static int GetNextStep(int forJobType, int aktStep)
        {
            // Example for easy {0,10,50,60,80}: step 10 is at index 1, so the result is 50. Step
            // 80 is last, so the result is -1. Step 20 is not in the list, so the result is also
            // -1.
            IList jobStepList = GetList(forJobType);
            // A step missing from the list gives IndexOf -1, which never equals Count-1 for these
            // non-empty lists, so it falls through to the Contains check.
            if (jobStepList.IndexOf(aktStep) == jobStepList.Count - 1)  // aktStep am Ende der Liste
                return -1;
            if (jobStepList.Contains(aktStep))
                return (int)jobStepList[jobStepList.IndexOf(aktStep) + 1];
            else
                return -1;
        }


        public static IList GetList(int forJobType)
        {
            // An undefined job type number falls back to the easy sequence.
            JTNr jtNr = JTNr.easy;
            if (Enum.IsDefined(typeof(JTNr), forJobType))
                jtNr = (JTNr)forJobType;
            // The caller gets the shared static list itself, so changes to it affect every later
            // lookup for that job type.
            return (JobStepLists[jtNr]);
        }


        /// <summary>
        /// returns TRUE if jobType allows jump from fromStep to stepID and FALSE otherwise
        /// </summary>
        /// <param name="forJobType"></param>
        /// <param name="fromStep"></param>
        /// <param name="StepId"></param>
        /// <returns></returns>
        public static bool IsLegal(int forJobType, int fromStep, int StepId)
        {
            // if stepId not in stepList for this jobType then illegal request
            if (!GetList(forJobType).Contains(StepId))
                return false;
            // Only the immediate successor is legal. For easy, a move from 10 to 50 returns true.
            // A move from 10 to 60 returns false, and so does a move to 20, which is not in the
            // easy list.
            if (StepId == GetNextStep(forJobType, fromStep))
                return true;
            return false;
        }

    }
    /// <summary>
    /// represents a List of JobSteps that can be loaded by Select and has all other functionality of a WTDataBoundList
    /// </summary>
    public class SimplestJobStepsList : ForeignEntitiesList<SimplestJobStepType>
    {
        // Embedded List for a JobMaster
        public SimplestJobStepsList(WTDataProvider wtdp = null, long JobMasterId = 0) 
            : base(wtdp, (int)JobMasterId) 
        { }

        /// <summary>
        /// ParentId is the int master id from the constructor or from JobMaster.ID, and it is
        /// formatted straight into the statement.
        /// </summary>
        protected override string GetQuery()
        {
            return string.Format("SELECT * FROM {0} WHERE (JobMasterId={1});", 
                    ItemTableName, ParentId);
        }

        /// <summary>
        /// Clears the in-memory list first, then deletes every step of the template ParentId; an
        /// empty list still issues the DELETE.
        /// </summary>
        public override void DBRemoveAll()
        {
            Clear();
            WTDP.ExecuteNonQuery("DELETE FROM JobSteps WHERE JobMasterId=@JobMasterId;", 
                new string[] { "JobMasterId" }, 
                new object[] { ParentId }, 
                null, null, false);
        }

        /// <summary>
        /// Returns the first entry whose step number matches, or null when none does.
        /// </summary>
        public SimplestJobStepType GetJobStepByJSId(int jobStepId)
        {
            foreach (SimplestJobStepType entry in this)
            {
                if (entry.JobStep == jobStepId)
                    return entry;
            }
            return null;
        }
    }
}

/*
 * Combo boxes that each fill themselves from one lookup query through a WTDataProvider. Most of
 * them set DisplayMember and ValueMember before assigning DataSource, so the binding uses those
 * columns. MatClassesComboBox wraps its rows in DMCView objects behind a blank first entry and
 * reads the selection back as an integer number. NCObjectTypesComboBox also keeps a map from type
 * number to internal server type, and ToolListTypeIsSelected reads that map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using GalviDex.Base;
using GalviDex.Base.UI.Search;

namespace GalviDex.Platform.Controls
{
	#region Machines

	public class ToolListsMachinesComboBox : MachinesComboBox
    {
        protected override string MachinesQuery
        {
            get
            {
                // Leaves out machines whose DisableToolLists flag is set and sorts the rest by
                // name.
                return "SELECT Nr, Name FROM Machines WHERE (DisableToolLists = 0) ORDER BY Name;";
            }
        }
    }
	#endregion

	#region Status

    public class StatesComboBox : CriterionComboBox
    {
        /// <summary>
        /// Virtual so a subclass can supply another query, which must still return ID and Name
        /// columns.
        /// </summary>
        protected virtual string RCStatesQuery
        {
            get
            {
                return "SELECT ID, Name FROM RCStates ORDER BY ID;";
            }
        }

        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "Name";
            ValueMember = "ID";
            DataSource = wtdp.OpenDataTable(RCStatesQuery);
            AppUserSelectionOperationsEnabled = true;
        }
    }

    public class NCFolderStatesComboBox : CriterionComboBox
    {
        private const string NCFolderStatesQuery = "SELECT Nr, Descript FROM NCFolderStati ORDER BY Pos;";

        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "Descript";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(NCFolderStatesQuery);
            AppUserSelectionOperationsEnabled = true;
        }
    }

    public class NCMachinesComboBox : CriterionComboBox
    {
        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "MachineName";
            ValueMember = "Nr";
            // The current application user's id is put into the query text from S_NCMachines
            // through string.Format.
            DataSource = wtdp.OpenDataTable(string.Format(wtdp.GetQuery.S_NCMachines(), ZendaViaApplication.appUser.AppUserId));
            AppUserSelectionOperationsEnabled = true;
        }
    }

    public class NCObjectTypesComboBox : CriterionComboBox
    {
        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "TypeName";
            ValueMember = "NCObjectTypesNr";
            DataSource = wtdp.OpenDataTable(string.Format(wtdp.GetQuery.S_NCObjectTypes(), ZendaViaApplication.appUser.AppUserId));
            // Maps each NCObjectTypesNr to its InternalServerType. Field<int> and Field<Int16>
            // need those exact column types, and ToDictionary throws if a type number appears
            // twice.
            InternalType = (DataSource as DataTable).AsEnumerable().ToDictionary(row => row.Field<int>("NCObjectTypesNr"),   row => row.Field<Int16>("InternalServerType"));
        }

        private Dictionary<int, Int16> InternalType;
        /// <summary>
        ///  return true if selected type is a toollist
        /// </summary>
        public bool ToolListTypeIsSelected
        {
            get
            {
                // True only when a value is selected, the map has been built by LoadData, and that
                // type maps to 2. A selected number missing from the map makes the indexer throw.
                return (SelectedValue != null) && (InternalType != null) && InternalType[(int)SelectedValue] == 2;
            }
        }
    }
	#endregion

	#region catalog

    public class ClassesComboBox : CriterionComboBox
    {
        private const string ClassesQuery = "SELECT Nr, Name FROM Classes ORDER BY Name;";

        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "Name";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(ClassesQuery);
            AppUserSelectionOperationsEnabled = true;
        }
    }

    public class CatalogsComboBox : CriterionComboBox
    {
        /// <summary>
        /// Puts a space in front of owner 0's name, so ORDER BY Name lists it before names that
        /// start with letters or digits.
        /// </summary>
        private const string CatalogsQuery = "SELECT OwnerNr, Name FROM (SELECT Nr AS OwnerNr, ' ' + OName AS Name FROM Owner WHERE Nr = 0 UNION SELECT Nr AS OwnerNr, OName AS Name FROM Owner WHERE Nr <> 0) AS OwnerList ORDER BY Name";

        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "Name";
            ValueMember = "OwnerNr";
            DataSource = wtdp.OpenDataTable(CatalogsQuery);
        }
    }


    public class AccountsComboBox : CriterionComboBox
    {
        private const string AccountsQuery = "SELECT Nr, Caption, AccountTypeNr FROM Accounts ORDER BY Caption;";

        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "Caption";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(AccountsQuery);
        }
    }


	/// <summary>
	///  a ComboBox for all licensed Sites
	/// </summary>
    public class SitesComboBox : CriterionComboBox
    {
        public override void LoadData(WTDataProvider wtdp)
        {
			DisplayMember = "Name";
            ValueMember   = "Nr";
			bool IsOwner;
			// The sites come from the default provider instance, not from wtdp, and the IsOwner
			// output is discarded.
			DataSource = WTEntities.Site.GetAllLicensedSites(WTDataProvider.GetDefaultInstance(), out IsOwner, false);
        }
    }
	#endregion

	#region matclass
    /// <summary>
    /// ComboBox for all Items of Entity MatClass in db
    /// </summary>
  public  class MatClassesComboBox : ComboBox
  {
  	#region	auto variables
    private System.ComponentModel.IContainer components;
	#endregion
    public MatClassesComboBox() { InitializeComponent(); }
	#region ComboBox Methods

    /// <summary>
    ///  fill combobox by dmc's clas
    /// </summary>
    /// <param name="wtdp">datapovider</param>
    public void InitializeDataSource (WTDataProvider wtdp)
    {
        // DataSource is cleared before the members are changed so the old list is not rebound with
        // new member names. The new list is assigned last.
        ArrayList dmcClasses = this.FillDMCList(wtdp.OpenDataset("SELECT Nr, DMC, Description, Quality FROM MatClasses ORDER BY MatClasses.DMC; " ).GetDefaultTable());
        
        this.DataSource = null;
        this.DisplayMember = "Text";
        this.ValueMember = "Nr";
        this.DataSource = dmcClasses;
    }

      /// <summary>
      /// fill the ArrayList with Item of the DataTable
      /// </summary>
      /// <param name="dtMatClasses">DataTable with dmc</param>
      /// <returns>ArrayList with dmc</returns>
      private ArrayList FillDMCList(DataTable dtMatClasses)
      {
          ArrayList liDMC = new System.Collections.ArrayList();

          int colNr           = dtMatClasses.Columns.IndexOf("Nr");
          int colDMC          = dtMatClasses.Columns.IndexOf("DMC");
          int colDescript     = dtMatClasses.Columns.IndexOf("Description");
          int colQuality      = dtMatClasses.Columns.IndexOf("Quality");

          // Blank first entry with Nr 0. Its Text works out to an empty string, and
          // GetSelectedValue returns 0 for it, the same as when nothing is selected.
          liDMC.Add(new DMCView(0, "", "", ""));

          foreach (DataRow row in dtMatClasses.Rows)
          {
              // Direct casts need Nr to be a non-null int and DMC, Description and Quality to be
              // non-null strings. A DBNull in any of them throws InvalidCastException.
              liDMC.Add(new DMCView((int)row.ItemArray[colNr],
                                  (string)row.ItemArray[colDMC],
                                  (string)row.ItemArray[colDescript],
                                  (string)row.ItemArray[colQuality]));

          }

          return liDMC;
      }

      /// <summary>
      /// read value from ComboBox
      /// </summary>
      /// <returns></returns>
    public int GetSelectedValue()
      {
		// SelectedValue can be a DMCView, in which case its Nr is used. Otherwise it must be an
		// int through the Nr value member. With no selection the result is 0.
		if (this.SelectedValue != null)
		{
			if (this.SelectedValue is DMCView)
				return ((DMCView)this.SelectedValue).Nr;
			else
    	        return (int)this.SelectedValue;
		}

		return 0; 
      }

	 public string CurrentDMC
	 {
		get {
			// Relies on the items coming from InitializeDataSource. Any other item type makes the
			// as cast null, and reading DMC then throws.
			if(this.SelectedItem != null)
				return (this.SelectedItem as DMCView).DMC;
			else
				return "";
			}
	 }

      /// <summary>
      /// set value for Combobox
      /// </summary>
      /// <param name="matClassNr"></param>
	 public void SetSelectedValue(int matClassNr)
      {
          // Selects the entry whose Nr equals matClassNr, so 0 picks the blank entry.
          this.SelectedValue = matClassNr;
      }

	#endregion
      #region Dispose

      /// <summary>
      /// Clean any used resources.
      /// </summary>
      /// <param name="disposing"><B>true</B> if managed resources should be disposed; otherwise, <B>false</B>.</param>
      protected override void Dispose(bool disposing)
      {
          if (disposing && (components != null))
          {
              components.Dispose();
          }
          base.Dispose(disposing);
      }

        #endregion

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          this.components = new System.ComponentModel.Container();
      }
      #endregion
  }
	#endregion
    #region DMCView


   /// <summary>
   /// Read-only item for MatClassesComboBox: Nr is the value member, Text is the display member,
   /// and DMC is read by CurrentDMC.
   /// </summary>
   internal class DMCView
    {
        private int _Nr;
        private string _DMC;
        private string _Text;

        public int Nr
        {
            get { return _Nr; }
        }

        public string DMC
        {
            get { return _DMC; }
        }

        public string Text
        {
            get { return _Text; }
        }

        public void SetText(string dmc, string description, string quality)
        {
            // Empty parts are dropped with their separator. ("A1","Steel","Q2") gives "A1 | Steel
            // | Q2", ("","Steel","Q2") gives "Steel | Q2", and an empty quality leaves a trailing
            // "| ".
            _Text = (dmc == "" ? "" : dmc + " | ") + (description == "" ? "" : description + " | ") + quality;
        }
  
        public DMCView(int nr, string dmc, string description, string quality)
        {
            _Nr = nr;
            _DMC = dmc;
            SetText(dmc, description, quality);
        }

    }   
    #endregion

}

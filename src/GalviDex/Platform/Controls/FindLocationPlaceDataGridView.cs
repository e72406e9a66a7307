/*
 * Loads the rows of a location-place query into the grid. When a table of calculated changes has
 * been supplied, each row is overlaid with its matching calculated entry before binding. The query
 * result comes from the default data provider. The overlay adds a DAction column set to -1 and
 * replaces the tool fields on rows whose Id equals an entry's NewPlace.
 */
using System.Data;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform.Controls
{
    public class FindLocationPlaceDataGridView : WTDGVMultiQueryDataGridView
    {
        /// <summary>
        /// Null by default; while it stays null, LoadData binds the query result unchanged.
        /// </summary>
        public DataTable CalculatedNetListData = null; // This is explicitly filled to be used when calculating places-changed in search queries

        protected override void LoadData(string query)
        {
            DataTable openDataTable = WTDataProvider.GetDefaultInstance().OpenDataTable(query);
            if (CalculatedNetListData != null) // used when calculating places-changed in search queries
            {
                AddTemporaryNetListToolDuplos(openDataTable);
            }
            LoadData(openDataTable);
        }

        private void AddTemporaryNetListToolDuplos(DataTable openDataTable)
        {
            // Adding the column fails if the query result already has a column named DAction.
            openDataTable.Columns.Add("DAction", typeof(int));

            foreach (DataRow toolDuplo in openDataTable.Rows)
            {
                int id = toolDuplo.Field<int>("Id");
                // -1 marks rows that no calculated entry matches; a matched row gets that entry's
                // DAction instead.
                toolDuplo.SetField("DAction", -1);
                // loop all calculatedDuplo to find the new diff of the current tooldulo (new tool-in-place)
                foreach (DataRow calculatedDuplo in CalculatedNetListData.Rows)
                {
                    var newPlace = calculatedDuplo.Field<int>("NewPlace");
                    var toolNr = calculatedDuplo.Field<int>("ToolNr");
                    var dAction = calculatedDuplo.Field<int>("DAction");

                    // Rows with Id 0 never match. Because of the break, the first entry whose
                    // NewPlace equals the Id wins. Example: for a row with Id 12 and entries with
                    // NewPlace 7 and then 12, the row takes its values from the second entry.
                    if (id != 0 && newPlace == id)
                    {                       
                        toolDuplo.SetField("DAction", dAction);
                        toolDuplo.SetField("CurTool", toolNr);
                        toolDuplo.SetField("Nr", calculatedDuplo.Field<int>("DuploNr"));
                        toolDuplo.SetField("ToolDescript", calculatedDuplo.Field<string>("Descript"));
                        toolDuplo.SetField("ToolSize", calculatedDuplo.Field<int>("Size"));
                        break;
                    }

                }
            }            
        }
    }
}

using System.Collections.Generic;

namespace LandeRa.Code {
    public class Table : HtmlElement {
        /// <summary>
        /// Rows in AddRow call order; nulls and duplicates are kept.
        /// </summary>
        private List<TableRow> rows;

        public Table() {
            rows = new List<TableRow>();
        }

        public void AddRow(TableRow tr) {
            rows.Add(tr);
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<TableRow> GetRows() {
            return rows;
        }
    }
}

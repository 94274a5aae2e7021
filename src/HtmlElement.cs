using System.Collections;
using System.Collections.Generic;

namespace LandeRa.Code
{
    public class HtmlElement
    {

        public HtmlElement()
        {
        }
    }

    public class TableRow : HtmlElement
    {

        // List to add table cells 
        List<TableCell> cells;

        // constructor 
        public TableRow()
        {
            cells = new List<TableCell>();
        }

        // add table cell to tr 
        public void AddCell(TableCell td)
        {
            cells.Add(td);
        }

        // get all the table cells in the list 
        public List<TableCell> GetCells()
        {
            return cells;
        }

    }

    public class TableCell : HtmlElement
    {

        // Elements present in td tag 
        ArrayList elements;

        // constructor 
        public TableCell()
        {
            elements = new ArrayList();
        }

        // add HtmlElement to td 
        public void AddElement(HtmlElement element)
        {
            elements.Add(element);
        }

        // get all the elements in the td 
        public ArrayList GetElements()
        {
            return elements;
        }
    }
}

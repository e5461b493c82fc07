/*
 * Loads an XSD schema and an XML data file named on the command line, builds a DataSet from the
 * schema and fills it, then prints every row of that DataSet and of the metadata DataSet derived
 * from it.
 */
using System;
using System.Data;
using System.Xml;

namespace DatasetWithXsd.Example
{
    public static class Program
    {
        /// <summary>
        /// Loads the schema and data given as paths, then prints the data rows and the metadata rows
        /// </summary>
        public static void Main(string[] args)
        {
            // Fewer than two arguments makes args[0] or args[1] throw IndexOutOfRangeException.
            XmlDocument schema = new XmlDocument();
            schema.Load(args[0]);
            XmlDocument data = new XmlDocument();
            data.Load(args[1]);

            // The DataSet returned here is the one LoadXmlData fills, so setup runs first.
            DataSet ds = DataSetMethods.setupDataSet(schema, new DataSet(), true);
            DataSetMethods.LoadXmlData(data, ds);
            printRows(ds);
            printRows(DataSetMethods.gatherMetaData(ds));
        }

        private static void printRows(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Prints one line per row, such as "Orders: 1, Widget"; DBNull values print as
                    // empty text.
                    Console.WriteLine(table.TableName + ": " + String.Join(", ", row.ItemArray));
                }
            }
        }
    }
}

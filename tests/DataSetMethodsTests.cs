/*
 * Checks the DataSetMethods helpers against the Shop.xsd schema and Shop.xml data. Each test
 * builds a fresh schema-shaped DataSet through setupShop and passes it to the helper under test,
 * so no rows or tables carry over between tests. The last test builds its own two-table DataSet
 * with a two-column relation instead.
 */
using System.Data;
using System.Linq;
using System.Xml;
using Xunit;

namespace DatasetWithXsd.Tests
{
    public class DataSetMethodsTests
    {
        private static XmlDocument load(string fileName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // A relative file name resolves against the current directory, so both Shop files must
            // be found from where the tests run.
            xmlDocument.Load(fileName);
            return xmlDocument;
        }

        private static DataSet setupShop()
        {
            return DataSetMethods.setupDataSet(load("Shop.xsd"), new DataSet(), true);
        }

        [Fact]
        public void setupDataSetLoadsTablesAndRelationWithConstraintsOff()
        {
            DataSet ds = setupShop();

            Assert.Equal("Shop", ds.DataSetName);
            Assert.Equal(new[] { "Id", "Name" }, ds.Tables["Customer"].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Id", "CustomerId", "Item" }, ds.Tables["Order"].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            DataRelation relation = Assert.Single(ds.Relations.Cast<DataRelation>());
            Assert.Equal(ds.Tables["Customer"].Columns["Id"], Assert.Single(relation.ParentColumns));
            Assert.Equal(ds.Tables["Order"].Columns["CustomerId"], Assert.Single(relation.ChildColumns));

            // Customer is still empty, so CustomerId 99 has no parent row; the add succeeding
            // shows the relation does not enforce a foreign key.
            ds.Tables["Order"].Rows.Add("12", "99", "Jam");
            Assert.Equal(1, ds.Tables["Order"].Rows.Count);
        }

        [Fact]
        public void LoadXmlDataMergesOnlyWhatTheSchemaHolds()
        {
            DataSet ds = DataSetMethods.LoadXmlData(load("Shop.xml"), setupShop());

            Assert.Equal(new[] { "Ann", "Bob" }, ds.Tables["Customer"].Rows.Cast<DataRow>().Select(r => r["Name"]));
            Assert.Equal(new[] { "Tea", "Cake" }, ds.Tables["Order"].Rows.Cast<DataRow>().Select(r => r["Item"]));
            // Parts of the XML that the schema lacks, a Supplier table and a Phone column on
            // Customer, are dropped rather than added.
            Assert.False(ds.Tables.Contains("Supplier"));
            Assert.False(ds.Tables["Customer"].Columns.Contains("Phone"));
        }

        [Fact]
        public void gatherMetaDataDescribesColumnsAndRelation()
        {
            DataSet metadata = DataSetMethods.gatherMetaData(setupShop());

            Assert.Equal(new[] { "Customer.Id", "Customer.Name", "Order.Id", "Order.CustomerId", "Order.Item" },
                metadata.Tables["Table"].Rows.Cast<DataRow>().Select(r => r["Name"] + "." + r["Column"]));
            // A relation row holds parent table, parent column, child table and child column, in
            // that order.
            Assert.Equal(new object[] { "Customer", "Id", "Order", "CustomerId" }, Assert.Single(metadata.Tables["Relations"].Rows.Cast<DataRow>()).ItemArray);
        }

        [Fact]
        public void gatherMetaDataPairsEachParentColumnWithEachChildColumn()
        {
            DataSet ds = new DataSet();
            DataTable parent = ds.Tables.Add("Parent");
            DataTable child = ds.Tables.Add("Child");
            ds.Relations.Add("Composite",
                new[] { parent.Columns.Add("A"), parent.Columns.Add("B") },
                new[] { child.Columns.Add("X"), child.Columns.Add("Y") });

            DataSet metadata = DataSetMethods.gatherMetaData(ds);

            // Two columns on each side give four rows, every pairing, rather than the two
            // positional pairs A-X and B-Y.
            Assert.Equal(new[] { "A-X", "A-Y", "B-X", "B-Y" },
                metadata.Tables["Relations"].Rows.Cast<DataRow>().Select(r => r["ParentColumn"] + "-" + r["ChildColumn"]));
        }
    }
}

using System;
using System.IO;
using System.Data;   
using System.Xml;

namespace DatasetWithXsd
{
    public static class DataSetMethods
    {

        /// <summary>
        /// Builds one row per table column and rows per relation column pairs; the metadata schema
        /// must define tables Table and Relations with the column names used below.
        /// </summary>
        public static DataSet gatherMetaData(DataSet ds)
        {
            XmlDocument metaDataSchema = new XmlDocument();
            metaDataSchema.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Metadata Xsd", "MetaData.xsd"));
            // Passes false so the metadata schema is loaded as written, without adding dataset
            // attributes.
            DataSet metadata = setupDataSet(metaDataSchema, new DataSet(), false);

            for (int i = 0; i < ds.Tables.Count; i++)
            {
                for (int j = 0; j < ds.Tables[i].Columns.Count; j++)
                {                    
                    DataRow row = metadata.Tables["Table"].NewRow();
                    row["Name"] = ds.Tables[i].TableName;
                    row["Column"] = ds.Tables[i].Columns[j].ColumnName;
                    metadata.Tables["Table"].Rows.Add(row);
                }
            }

            // Relations with composite keys yield several rows each.
            for (int i = 0; i < ds.Relations.Count; i++)
            {
                for (int j = 0; j < ds.Relations[i].ParentColumns.Length; j++)
                {
                    for (int k = 0; k < ds.Relations[i].ChildColumns.Length; k++)
                    {
                        DataRow row = metadata.Tables["Relations"].NewRow();
                        row["ParentTable"] = ds.Relations[i].ParentTable;
                        row["ParentColumn"] = ds.Relations[i].ParentColumns[j].ColumnName;
                        row["ChildTable"] = ds.Relations[i].ChildTable;
                        row["ChildColumn"] = ds.Relations[i].ChildColumns[k].ColumnName;
                        metadata.Tables["Relations"].Rows.Add(row);
                    }
                }
            }
            return metadata;
        }

        /// <summary>
        /// Add dataset attributes to the schema and load the dataset with the schema
        /// </summary>
        /// <param name="xmlSchema">The schema</param>
        /// <param name="ds">The dataset</param>
        /// <param name="isDataSet">Indicates that the schema passed is for a dataset</param>
        /// <returns>The loaded dataset</returns>
        public static DataSet setupDataSet(XmlDocument xmlSchema, DataSet ds, Boolean isDataSet)
        {
            XmlAttribute xmlAttribute = null;
            XmlNode node = null;
            StringReader stringReader = null;
            XmlReader xmlReader = null;

            try
            {
                // add dataset attributes to the schema's core schema element
                if (isDataSet)
                {
                    // A prefix declaration must live in the xmlns namespace, or it is written as
                    // an ordinary attribute and msdata is not declared.
                    xmlAttribute = xmlSchema.CreateAttribute("xmlns:msdata", "http://www.w3.org/2000/xmlns/");
                    xmlAttribute.Value = "urn:schemas-microsoft-com:xml-msdata";
                    // Matches the first element named schema by local name, so any prefix works;
                    // if none exists, node is null and the next line throws.
                    node = xmlSchema.SelectSingleNode("descendant::*[local-name() = 'schema']");
                    node.Attributes.Append(xmlAttribute);
                    xmlAttribute = xmlSchema.CreateAttribute("msdata:IsDataSet", "urn:schemas-microsoft-com:xml-msdata");
                    xmlAttribute.Value = "true";
                    // add the dataset "IsDataSet" attribute - note that it goes on the child of the root element
                    node.SelectSingleNode("*[local-name() = 'element']").Attributes.Append(xmlAttribute);
                }

                // load the schema 
                stringReader = new StringReader(xmlSchema.OuterXml);
                xmlReader = XmlReader.Create(stringReader);
                ds.ReadXmlSchema(xmlReader);

                // assume no constraints for maintenance, otherwise you cannot insert an FK value
                // into a child table for which there is no corresponding key in the parent
                ds.EnforceConstraints = false;
            }
            finally
            {
                xmlAttribute = null;
                node = null;
                stringReader = null;
                xmlReader = null;
            }

            return ds;
        }

        /// <summary>
        /// Load data into a dataset
        /// </summary>
        /// <param name="xmlData">The data as an Xml Document using the "Generic" schema</param>
        /// <param name="ds">The dataset</param>
        /// <returns>The dataset loaded with the data</returns>
        public static DataSet LoadXmlData(XmlDocument xmlData, DataSet ds)
        {
            DataSet generic = null;
            StringReader stringReader = null;
            XmlReader xmlReader = null;

            try
            {
                // load the data into a DataSet
                generic = new DataSet();
                stringReader = new StringReader(xmlData.OuterXml);
                xmlReader = XmlReader.Create(stringReader);
                // With no schema of its own, ReadXml infers tables and columns from the data's
                // shape, which is why the merge below must filter against the target schema.
                generic.ReadXml(xmlReader);

                // merge the data into the original dataset
                ds.Merge(generic, false, MissingSchemaAction.Ignore);
            }
            finally
            {
                generic = null;
                stringReader = null;
                xmlReader = null;
            }
            return ds;
        }
    }
}

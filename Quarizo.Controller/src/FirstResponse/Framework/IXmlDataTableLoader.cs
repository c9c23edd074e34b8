/*
 * Contract for preparing a DataTable's schema and filling it with rows from data items or an
 * XmlReader.
 */
using System.Data;
using System.Xml;

namespace FirstResponse.Framework
{
    public interface IXmlDataTableLoader : IProgressSource
    {
        XmlReadMode CreateSchema( DataTable table );

        DataRow LoadDataRow( DataTable table, object dataItem );

        int Load(DataTable targetTable, XmlReader reader);
    }
}

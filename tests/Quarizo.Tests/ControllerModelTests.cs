/*
 * Checks two round trips of controller model data. Field definitions are written into a header
 * collection and parsed back with their CLR types. A query built by MirUriQueryBuilder is parsed
 * back with its title and include filter intact.
 */
using System.Collections.Specialized;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    /// <summary>
    /// The virtualization headers and feed queries that the controller's feeds are read with.
    /// </summary>
    public class ControllerModelTests
    {
        [Fact]
        public void FieldTypesSurviveTheHeaders()
        {
            VirtualizationInfo written = new VirtualizationInfo();
            written.Fields = new FieldList { new Field("count", typeof(int)), new Field("updated", typeof(System.DateTime)) };
            NameValueCollection headers = new NameValueCollection();
            // Only the header text links writer and reader, because the FieldList object itself is
            // never handed to Parse.
            written.WriteTo(headers);

            FieldList read = VirtualizationInfo.Parse(headers).Fields;
            Assert.Equal(typeof(int), read["count"].Type);
            Assert.Equal(typeof(System.DateTime), read["updated"].Type);
        }

        [Fact]
        public void AmpersandsAndEqualSignsStayInsideTheirValues()
        {
            // The value and the title both contain the characters that separate query parameters.
            // BuildQuery must escape them and Parse must unescape them for each to come back
            // whole.
            FilterSpec filter = FilterSpec.Create(FilterOperator.Like, "a&b=c");
            filter.FieldName = "name";
            MirUriQueryBuilder built = new MirUriQueryBuilder { IncludeFilter = new FilterSpecList { filter }, Title = "Tom & Jerry" };

            MirUriQueryBuilder parsed = MirUriQueryBuilder.Parse(built.BuildQuery());
            Assert.Equal("Tom & Jerry", parsed.Title);
            Assert.Single(parsed.IncludeFilter);
            Assert.Equal("name", parsed.IncludeFilter[0].FieldName);
            Assert.Equal(new object[] { "a&b=c" }, parsed.IncludeFilter[0].EnumValues());
        }
    }
}

/*
 * Tests the editor's local classes without a network: TermsManager term files, Controller with an
 * in-memory IMirController, IndicatorHelper, IndicatorTerms, and FilterSet. The IndicatorHelper
 * tests cover groups, text search, deep copies and file I/O. FilterSet turns indicator items into
 * XPath. The helpers Watch, Indicator and Item build the test objects, and EditorServerTests
 * reuses Watch and Indicator. Indicator gives each indicator a single OR root with empty item and
 * child lists, and the other helpers and FilterSet walk that structure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Syndication;
using IndicatorEditor;
using OpenIOC;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    /// <summary>
    /// The editor's local jobs, through its own classes as the main window joins them.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// A server that answers send with a given reply and remove with true, for the Controller
        /// jobs that need no network.
        /// </summary>
        class LocalServer : IMirController
        {
            /// <summary>
            /// SendIndicator returns this whatever its argument, so a test decides what the server
            /// "stored".
            /// </summary>
            public IndicatorOfCompromise Reply;
            public IndicatorOfCompromise SendIndicator(IndicatorOfCompromise ioc) { return Reply; }
            public bool RemoveIndicator(IndicatorOfCompromise ioc) { return true; }
            /// <summary>
            /// These fetch methods throw NotSupportedException, so the tests here only use
            /// Controller jobs that send or remove.
            /// </summary>
            public IndicatorOfCompromise GetIndicator(string path) { throw new NotSupportedException(); }
            public SyndicationFeed GetIndicatorFeed() { throw new NotSupportedException(); }
            public SyndicationFeed GetIndicatorFeed(string filter) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Sets every Controller callback; each call is written to the log.
        /// </summary>
        internal static Controller Watch(Controller controller, List<string> log)
        {
            // Each entry names the callback and the ids or values it received. Comparing the whole
            // list therefore checks both which calls happened and in what order.
            controller.ClearIndicatorTree = () => log.Add("clear");
            controller.AddIndicator = ioc => log.Add("add " + ioc.Id);
            controller.RemoveIndicator = ioc => log.Add("remove " + ioc.Id);
            // Logs the id before and after; for example, "update a a" when the reply keeps the id.
            controller.UpdateIndicator = (before, after) => log.Add("update " + before.Id + " " + after.Id);
            controller.FinishedUpdatingIndicators = () => log.Add("finished");
            controller.ClearFilterFields = () => log.Add("clear fields");
            controller.AddFilterField = field => log.Add("field " + field);
            controller.NumberIndicatorsFound = number => log.Add("found " + number);
            return controller;
        }

        /// <summary>
        /// Each group name becomes one link of Group.GroupType, added through
        /// IndicatorHelper.AddReference.
        /// </summary>
        internal static IndicatorOfCompromise Indicator(string id, params string[] groups)
        {
            IndicatorOfCompromise ioc = new IndicatorOfCompromise();
            ioc.Id = id;
            ioc.ShortDescription = "Indicator " + id;
            ioc.Links = new LinkList();
            foreach (string group in groups)
                IndicatorHelper.AddReference(ioc, Group.GroupType, group);
            // The OR root starts with empty lists, so tests can add items and child indicators
            // directly.
            IocIndicator root = new IocIndicator();
            root.Operator = IocIndicator.IocOperator.Or;
            root.IndicatorItems = new List<IocIndicator.IndicatorItem>();
            root.IocIndicators = new List<IocIndicator>();
            ioc.Definition = new List<IocIndicator> { root };
            return ioc;
        }

        /// <summary>
        /// The document is the part of the search term before the first slash; for example,
        /// "ProcessItem" for "ProcessItem/name". The context type is fixed to "mir" and the id is a
        /// fresh Guid.
        /// </summary>
        static IocIndicator.IndicatorItem Item(string search, string type, string condition, string content)
        {
            IocIndicator.IndicatorItem item = new IocIndicator.IndicatorItem();
            item.UniqueIdentity = Guid.NewGuid().ToString();
            item.Condition = condition;
            item.Context = new IocIndicator.IndicatorItem.IndicatorItemContext();
            item.Context.Document = search.Split('/')[0];
            item.Context.SearchTerm = search;
            item.Context.Type = "mir";
            item.Content = new IocIndicator.IndicatorItem.IndicatorItemContent();
            item.Content.Type = type;
            item.Content.Content = content;
            item.Parameters = new List<IocTest.Parameter>();
            return item;
        }

        [Fact]
        public void TermsManagerCreatesSavesAndLoadsTermFiles()
        {
            string dir = ToolRunner.TempDir();
            TermsManager manager = new TermsManager();
            manager.NewTermsFileAtPath(Path.Combine(dir, "a.iocterms"));
            manager.NewTermsFileAtPath(Path.Combine(dir, "b.iocterms"));
            // Files are kept in creation order, so index 1 is b.iocterms.
            TermFile file = manager.TermFiles[1];
            Assert.Equal(Path.Combine(dir, "b.iocterms"), file.Filename);
            file.Terms.Description = "mine";
            file.Terms.Terms.Add(new IocTerm { Title = "File Name", Text = "FileItem/FileName", DisplayType = "string" });
            // SaveChanges writes the file to disk, so a fresh TermsManager can load it back.
            manager.SaveChanges(file);

            TermsManager loaded = new TermsManager();
            loaded.LoadTermsFile(file.Filename);
            TermFile read = loaded.TermFiles.Single();
            Assert.Equal("mine", read.Terms.Description);
            Assert.Equal("File Name", read.Terms.Terms.Single().Title);
            Assert.Equal("FileItem/FileName", read.Terms.Terms.Single().Text);
        }

        [Fact]
        public void ControllerKeepsGroupsAcrossNewSendAndRemove()
        {
            List<string> log = new List<string>();
            LocalServer server = new LocalServer();
            Controller controller = Watch(new Controller(server), log);

            // A blank new indicator has one OR root with no items, and its authored and
            // last-modified dates are equal.
            IndicatorOfCompromise blank = controller.AddNewIndicator();
            Assert.Equal(IocIndicator.IocOperator.Or, blank.Definition.Single().Operator);
            Assert.Empty(blank.Definition[0].IndicatorItems);
            Assert.Equal(blank.AuthoredDate, blank.LastModified);

            IndicatorOfCompromise ioc = Indicator("a", "malware");
            controller.AddNewIndicator(ioc);
            // IndicatorExists matches by id: this is a different object that only shares the id a.
            Assert.True(controller.IndicatorExists(Indicator("a")));
            Assert.Equal(new[] { "malware" }, controller.GetGroupNames());

            // The reply carries a different group, so both malware and network are known after the
            // send.
            server.Reply = Indicator("a", "network");
            // SendIndicatorToServer returns the server's reply object itself.
            Assert.Same(server.Reply, controller.SendIndicatorToServer(ioc));
            Assert.Equal(new[] { "malware", "network" }, controller.GetGroupNames().OrderBy(g => g));

            Assert.True(controller.RemoveIndicatorFromServer(server.Reply));
            // The log shows an add for each indicator, then "update a a" for the send, then the
            // remove.
            Assert.Equal(new[] { "add " + blank.Id, "add a", "update a a", "remove a" }, log);
            // Setting Server to null throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => controller.Server = null);
        }

        [Fact]
        public void IndicatorHelperReferencesGroupsSearchAndDuplicates()
        {
            IndicatorOfCompromise ioc = Indicator("a", "malware", "network");
            // The count is 3: the two original groups plus the comment. This shows that a repeated
            // group link is not added again, while a link of another type is added.
            IndicatorHelper.AddReference(ioc, Group.GroupType, "malware");
            IndicatorHelper.AddReference(ioc, "comment", "seen twice");
            Assert.Equal(3, ioc.Links.Count);
            // GetGroups returns only the group links, in order.
            Assert.Equal(new List<string> { "malware", "network" }, IndicatorHelper.GetGroups(ioc));

            IndicatorHelper.RemoveGroup(ioc, "malware");
            Assert.Equal(new List<string> { "network" }, IndicatorHelper.GetGroups(ioc));

            IocIndicator child = new IocIndicator();
            child.Operator = IocIndicator.IocOperator.And;
            child.IndicatorItems = new List<IocIndicator.IndicatorItem> { Item("FileItem/FileName", "string", "is", "Dropper.EXE") };
            child.IocIndicators = new List<IocIndicator>();
            ioc.Definition[0].IocIndicators.Add(child);
            // The search ignores case and reaches items inside nested child indicators, so
            // "dropper.exe" finds "Dropper.EXE".
            Assert.True(IndicatorHelper.IocContainsString(ioc, "dropper.exe"));
            Assert.False(IndicatorHelper.IocContainsString(ioc, "beacon"));

            // The copy is deep: its items and links are new objects, yet its XML is identical.
            IndicatorOfCompromise copy = IndicatorHelper.DuplicateIOC(ioc);
            Assert.NotSame(ioc.Definition[0].IocIndicators[0].IndicatorItems[0], copy.Definition[0].IocIndicators[0].IndicatorItems[0]);
            Assert.Equal(IndicatorHelper.ToXmlString(ioc), IndicatorHelper.ToXmlString(copy));
            copy.Links[0].Content = "changed";
            Assert.Equal("network", ioc.Links[0].Content);
        }

        [Fact]
        public void IndicatorFileRoundTripAndUnreadableFile()
        {
            string dir = ToolRunner.TempDir();
            IndicatorOfCompromise ioc = Indicator("a", "malware");
            ioc.Definition[0].IndicatorItems.Add(Item("ProcessItem/name", "string", "contains", "evil"));
            // Non-ASCII text checks that writing and reading the file keep these characters.
            ioc.ShortDescription = "Café Zürich";
            string path = Path.Combine(dir, "a.ioc");
            Assert.True(IndicatorHelper.ToFile(ioc, path));

            IndicatorOfCompromise read = IndicatorHelper.FromFile(path);
            Assert.Equal("a", read.Id);
            Assert.Equal("Café Zürich", read.ShortDescription);
            Assert.Equal(new List<string> { "malware" }, IndicatorHelper.GetGroups(read));
            Assert.Equal(IndicatorHelper.ToXmlString(ioc), IndicatorHelper.ToXmlString(read));

            File.WriteAllText(Path.Combine(dir, "bad.ioc"), "<ioc");
            // A file that does not parse and a missing file both give null. A path inside missing
            // folders makes ToFile return false.
            Assert.Null(IndicatorHelper.FromFile(Path.Combine(dir, "bad.ioc")));
            Assert.Null(IndicatorHelper.FromFile(Path.Combine(dir, "missing.ioc")));
            Assert.False(IndicatorHelper.ToFile(ioc, Path.Combine(dir, "no", "such", "a.ioc")));
        }

        [Fact]
        public void TermsGiveTitlesAndFillNewItems()
        {
            string dir = ToolRunner.TempDir();
            string path = Path.Combine(dir, "IndicatorTerms.xml");
            // The terms file holds two MIR terms, one in document FileItem and one in ProcessItem.
            File.WriteAllText(path,
                "<IndicatorTerms><MIR>" +
                "<Term type=\"string\" title=\"File Name\" context=\"mir\">FileItem/FileName</Term>" +
                "<Term type=\"int\" title=\"Process Id\" context=\"mir\">ProcessItem/pid</Term>" +
                "</MIR></IndicatorTerms>");
            IndicatorTerms terms = IndicatorTerms.FromFile(path);
            Assert.Equal(new[] { "FileItem", "ProcessItem" }, terms.GetDocuments());
            Assert.Equal("Process Id", terms.LookupTitleFromTerm("ProcessItem/pid"));
            // A term that is not in the file is returned as its own title.
            Assert.Equal("Other/term", terms.LookupTitleFromTerm("Other/term"));

            IocIndicator.IndicatorItem item = Item("FileItem/FileName", "string", "is", "1234");
            // Applying the ProcessItem term changes the item's type, document and search term, and
            // leaves its content unchanged.
            terms.GetTermsOfDocumentType("ProcessItem").Single().ApplyToIndicatorItem(item);
            Assert.Equal("int", item.Content.Type);
            Assert.Equal("1234", item.Content.Content);
            Assert.Equal("ProcessItem", item.Context.Document);
            Assert.Equal("ProcessItem/pid", item.Context.SearchTerm);
            Assert.Null(IndicatorTerms.FromFile(Path.Combine(dir, "missing.xml")));
        }

        /// <summary>
        /// Each case gives a content type, condition and content, and the expected predicate for a
        /// ProcessItem/name item. String cases lower-case both the node and the value, and the
        /// "not" conditions wrap the positive form in not(). For "[1,000 TO 2,000]" the commas are
        /// dropped and isnot becomes (name &lt; 1000) or (name &gt; 2000). Date ranges remove '-',
        /// 'T', ':' and 'Z' and compare digit strings, so 2020-01-02T03:04:05Z becomes
        /// 20200102030405. A date given without a range falls back to the string form. A single
        /// quote in the content is doubled.
        /// </summary>
        [Theory]
        [InlineData("string", "contains", "Evil", "(name [contains(lower-case(.), 'evil')])")]
        [InlineData("string", "containsnot", "Evil", "(not (name [contains(lower-case(.), 'evil')]))")]
        [InlineData("string", "is", "Evil", "(name [(lower-case(.) = 'evil')])")]
        [InlineData("string", "isnot", "Evil", "(not (name [(lower-case(.) = 'evil')]))")]
        [InlineData("string", "matches", "^Ev.l$", "(name [matches(., '^Ev.l$', 'is')])")]
        [InlineData("string", "matchesnot", "^Ev.l$", "(not (name [matches(., '^Ev.l$', 'is')]))")]
        [InlineData("int", "is", "5", "(name=5)")]
        [InlineData("int", "isnot", "[1,000 TO 2,000]", "((name < 1000) or (name > 2000))")]
        [InlineData("date", "is", "[2020-01-02T03:04:05Z TO 2020-02-02T03:04:05Z]", "(name [(translate((.), '-T:Z', '') >= '20200102030405') and (translate((.), '-T:Z', '') <= '20200202030405')])")]
        [InlineData("date", "isnot", "[2020-01-02T03:04:05Z TO 2020-02-02T03:04:05Z]", "(name [(translate((.), '-T:Z', '') < '20200102030405') or (translate((.), '-T:Z', '') > '20200202030405')])")]
        [InlineData("date", "isnot", "2020-01-02", "(not (name [(lower-case(.) = '2020-01-02')]))")]
        [InlineData("string", "is", "O'Brien", "(name [(lower-case(.) = 'o''brien')])")]
        public void FilterSetTurnsEachConditionIntoXPath(string type, string condition, string content, string expected)
        {
            IndicatorOfCompromise ioc = Indicator("a");
            ioc.Definition[0].IndicatorItems.Add(Item("ProcessItem/name", type, condition, content));
            IndicatorOfCompromise other = Indicator("b");
            // Its context type is network rather than mir, so FilterSet skips it and indicator b
            // adds no key.
            IocIndicator.IndicatorItem notMir = Item("FileItem/FileName", "string", "is", "x");
            notMir.Context.Type = "network";
            other.Definition[0].IndicatorItems.Add(notMir);

            IndicatorEditor.FilterSet filters = new IndicatorEditor.FilterSet(new List<IndicatorOfCompromise> { ioc, other });

            // Only the document of the mir item appears as a key.
            Assert.Equal(new[] { "ProcessItem" }, filters.Keys);
            // The element name is the part of the search term after the document; the whole
            // predicate sits inside /Document[(...)] and ends with a newline.
            Assert.Equal("/ProcessItem[(" + expected + ")]" + Environment.NewLine, filters["ProcessItem"].ToString());
        }

        [Fact]
        public void FilterSetJoinsBranchesAndRefusesUnknownConditions()
        {
            IndicatorOfCompromise ioc = Indicator("a");
            IocIndicator branch = new IocIndicator();
            branch.Operator = IocIndicator.IocOperator.And;
            branch.IndicatorItems = new List<IocIndicator.IndicatorItem> { Item("FileItem/FileName", "string", "is", "a"), Item("FileItem/Size", "int", "is", "5") };
            branch.IocIndicators = new List<IocIndicator>();
            ioc.Definition[0].IocIndicators.Add(branch);

            IndicatorEditor.FilterSet filters = new IndicatorEditor.FilterSet(new List<IndicatorOfCompromise> { ioc, Indicator("b") });
            // Items in an AND branch are joined with "and", and indicator b, which has no items,
            // adds nothing.
            Assert.Equal("/FileItem[(((FileName [(lower-case(.) = 'a')]) and (Size=5)))]" + Environment.NewLine, filters["FileItem"].ToString());

            ioc.Definition[0].IndicatorItems.Add(Item("FileItem/FileName", "int", "matches", "5"));
            // An int item with the matches condition is not supported, so building the set throws
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => new IndicatorEditor.FilterSet(new List<IndicatorOfCompromise> { ioc }));
        }
    }
}

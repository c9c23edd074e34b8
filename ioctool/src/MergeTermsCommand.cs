/*
 * Reads several iocterms databases, merges them into one new list stamped with the current UTC
 * time, sorts it by term text and writes it to OutPath. The lists go to IocTermList.MergeTerms in
 * command-line order, along with the Replace switch. Texts that still occur more than once after
 * merging are reported as errors, but the file is written anyway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Quarizo.CommandLine;
using Quarizo.Model;

namespace Quarizo
{
    [Command("merge-terms", Usage="Merges one or more terms files together using iocterm/@text as a key")]
    public class MergeTermsCommand
        : CommandLineCommandBase
    {
        [FileParameter("from", Usage = "One or more path to an iocterms database in priority order (highest first)", MustExist = true, AllowMultiple = true)]
        public string[] TermsPaths { get; set; }

        [FileParameter("to", Usage = "Path of a merged iocterms database")]
        public string OutPath { get; set; }

        [Parameter("replace", Usage = "Replace rather than merge terms (last-in wins)")]
        public bool Replace { get; set; }

        /// <summary>
        /// Null text sorts as an empty string, so it comes before any non-empty text.
        /// </summary>
        public static int CompareIocTermText(IocTerm a, IocTerm b)
        {
            var textA = a.Text ?? "";
            var textB = b.Text ?? "";
            return textA.CompareTo(textB);
        }

        protected override void InnerExecute()
        {
            var lists = new List<IocTermList>();
            foreach(var path in TermsPaths)
            {
                var list = Xml.Deserialize<IocTermList>(path);
                // A file with no Terms collection is logged as zero terms.
                WriteLine(1, "Read {0} terms from {1}", list.Terms == null ? 0 : list.Terms.Count, path);
                lists.Add(list);
            }
            var newList = new IocTermList
            {
                LastModified = DateTime.UtcNow
            };
            IocTermList.MergeTerms(newList, Replace, lists);
            newList.Terms.Sort(CompareIocTermText);

            foreach (var text in (from t in newList.Terms
                         group t by t.Text into g
                         where g.Count() > 1
                         select g.Key))
            {
                WriteError("ERROR: Duplicate text={0}", text);
            }

            Xml.Serialize(OutPath, newList);
            WriteLine("Merged {0} terms to {1}", newList.Terms.Count, OutPath);
        }
    }
}

/*
 * Checks an IOC terms XML file and can first upgrade an older terms file by running an XSLT over
 * it. When an upgrade target is given, the transform runs first, and TermsPath is then pointed at
 * the new file, so the check reads the upgraded output. The check deserializes the whole list and
 * classifies each term in order. It prints one line per term and a closing summary.
 */
using System;
using System.Linq;
using Quarizo.Model;

namespace Quarizo
{
    [CommandLine.Command("terms", Usage="Check a terms file or upgrade a previous IndicatorTerms.xml file to iocterms format.")]
    public class CheckTermsCommand : CommandLine.CommandLineCommandBase
    {
        [CommandLine.FileParameter("terms", MustExist = true, Usage = "Path to an iocterms database or legacy IndicatorTerms.xml file")]
        public string TermsPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("upgradeto", Usage = "Upgrade the path specified in terms to this path. Example: new.iocterms")]
        public string UpgradeToPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("nocheck", AdvancedUsage="Specify if you do not with to check the validity of the terms after upgrade")]
        public bool NoCheck
        {
            get;
            set;
        }

        [CommandLine.FileParameter("upxslt", MustExist = true, AdvancedUsage = "Specifies the xslt file to use when upgrading", DefaultValue = "ioc-133-to-14.xslt")]
        public string UpgradeXsltPath
        {
            get;
            set;
        }

        protected override void InnerExecute()
        {
            if (UpgradeToPath != null)
            {
                // The current UTC time is passed in the round-trip "o" format, for example
                // 2020-01-02T03:04:05.0000000Z, as the currentDate XSLT parameter.
                string xsltParams = string.Format("currentDate={0:o}", DateTime.UtcNow);
                string upgradeDirectory = System.IO.Path.GetDirectoryName(UpgradeToPath);
                // A bare file name such as "new.iocterms" has an empty directory part, so
                // directory creation is skipped and the output lands in the working directory.
                if (!string.IsNullOrEmpty(upgradeDirectory))
                {
                    System.IO.Directory.CreateDirectory(upgradeDirectory);
                }
                Xsl.Transform(UpgradeXsltPath, TermsPath, UpgradeToPath, xsltParams);
                this.TermsPath = UpgradeToPath;
            }

            if (!NoCheck)
            {
                IocTermList termList = Xml.Deserialize<IocTermList>(TermsPath);
                var i = 0;
                int warnings = 0;
                int errors = 0;
                foreach (var term in termList.Terms)
                {
                    i++;
                    // The display type is tested before the text, so a term missing both is
                    // reported once, for the display type only.
                    if (string.IsNullOrEmpty(term.DisplayType))
                    {
                        WriteLine(1, "ERROR: Term {0}: missing display type", i);
                        warnings++;
                    }
                    else if (string.IsNullOrEmpty(term.Text))
                    {
                        WriteError("ERROR: Term {0} (Source={1}, Title=\"{2}\", DisplayType={3}, XsType={4}) missing value for text", i, term.TermSource, term.Title, term.DisplayType, term.XsType);
                        errors++;
                    }
                    else
                    {
                        WriteLine(1, "{0} \"{2}\" [{1}]", term.Text, term.DisplayType, term.Title);
                    }
                    
                }

                // The format indices are out of order: {0} is the loop counter and {3} is the list
                // count, which are equal after a full pass, e.g. "12 of 12 read with 1 warnings, 0
                // errors."
                WriteLine("{0} of {3} read with {1} warnings, {2} errors. [Last modified {4:o}]", i, warnings, errors, termList.Terms.Count, termList.LastModified);
            }
        }
    }
}

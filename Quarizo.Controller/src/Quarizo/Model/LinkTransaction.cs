/*
 * Models a link transaction carried as XML: a target address plus a list of operations. Each
 * operation has a name, a resource address, a result string and optional issues. Create builds the
 * request side with one operation per resource, and the counting methods read the results and
 * issues filled in on the returned copy. GetIssueList gathers every operation's issues into one
 * IssueList and stamps each issue that has no context with the operation, its href and the target.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

namespace Quarizo.Model
{
    [XmlRoot("transaction")]
    public class LinkTransaction
    {
        private string targetHref;
        private List<LinkOperation> operations;

        public int GetSucceededCount()
        {
            int count = 0;

            // Requires a non-null Operations list with no null entries.
            foreach (LinkOperation linkOperation in this.Operations)
            {
                if (linkOperation.Succeeded)
                    count++;
            }

            return count;
        }

        public int GetIssueCount()
        {
            // Builds a fresh list on each call, so the count includes null issues and walks all
            // operations each time.
            IssueList issues = this.GetIssueList();

            return issues.Count;
        }

        public IssueList GetIssueList()
        {
            IssueList issues = new IssueList();

            if (this.Operations != null)
            {
                foreach (LinkOperation linkOperation in this.Operations)
                {
                    if (linkOperation == null || linkOperation.Issues == null)
                        continue;

                    // Null operations and operations with a null issue list are
                    // skipped.
                    foreach (Issue issue in linkOperation.Issues)
                    {
                        // Only issues without a context are stamped, and the issue object itself
                        // is changed, so later calls leave it as it is. For example, Operation
                        // "add", Href "/docs/1" and target "/lib" give "add [/docs/1] in [/lib]".
                        // Null issues are still added to the list.
                        if (issue != null && issue.Context == null)
                            issue.Context = string.Format("{0} [{1}] in [{2}]", linkOperation.Operation, linkOperation.Href, targetHref);

                        issues.Add(issue);
                    }
                }
            }

            return issues;
        }

        [XmlAttribute("targetHref")]
        public string TargetHref
        {
            get
            {
                return this.targetHref;
            }
            set
            {
                this.targetHref = value;
            }
        }

        [XmlElement("operation")]
        public List<LinkOperation> Operations
        {
            get
            {
                return this.operations;
            }
            set
            {
                this.operations = value;
            }
        }

        public static LinkTransaction Create(IAddressable container, string op, IEnumerable resources)
        {
            LinkTransaction lr = new LinkTransaction();

            // The target address is copied once; later changes to the container's address are not
            // reflected.
            lr.targetHref = container.Address;

            lr.Operations = new List<LinkOperation>();

            LinkOperation op1;

            // Every item must be IAddressable, or the foreach cast throws. Each item gets the same
            // op string, and Result stays null, which Succeeded reads as success.
            foreach (IAddressable res in resources)
            {
                op1 = new LinkOperation();
                lr.Operations.Add(op1);
                op1.Href = res.Address;
                op1.Operation = op;
            }

            return lr;
        }

        public class LinkOperation
        {
            private string operation;
            private string href;
            private string result;
            private List<Issue> issues;

            [XmlAttribute("op")]
            public string Operation
            {
                get
                {
                    return this.operation;
                }
                set
                {
                    this.operation = value;
                }
            }

            [XmlAttribute("href")]
            public string Href
            {
                get
                {
                    return this.href;
                }
                set
                {
                    this.href = value;
                }
            }

            [XmlAttribute("result")]
            public string Result
            {
                get
                {
                    return this.result;
                }
                set
                {
                    this.result = value;
                }
            }

            public bool Succeeded
            {
                get
                {
                    // Any value other than the exact string "false", including null or "False",
                    // counts as success.
                    return (this.result != "false");
                }
            }

            [XmlElement("issue")]
            public List<Issue> Issues
            {
                get
                {
                    return this.issues;
                }
                set
                {
                    this.issues = value;
                }
            }
        }
    }
}

/*
 * Models an indicator resource that carries indicator-of-compromise details and a list of
 * requirements, each pairing a title with a script command, all mapped to XML. Assigning
 * IndicatorInfo raises a changing event before the store and a changed event after it. CreateCopy
 * builds an instance of the runtime type and fills it through UpdateFrom, which shares the
 * source's requirement list and indicator info, then replaces both with fresh objects so list
 * edits on the copy stay off the original. Equality checks the requirement lists plus the base
 * resource comparison.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarizo.Model;
using Quarizo.Web.Atom;

namespace Quarizo.Model
{
    /// <summary>
    /// Represents an Indicator of Compromise
    /// </summary>
    [XsdDataFormat("http://schemas.quarizo.com/2010/ioc", "indicator", VendorScopedSubType = "indicator")]
    [Display(
        SingularNoun = "indicator",
        PluralNoun = "indicators",
        ImageKey = "indicator")]
    public class Indicator : NamedResource
    {
        /// <summary>
        /// Returns a universally unique identifier
        /// </summary>
        public static string NewUid()
        {
            // Format N gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }

        #region Properties

        private IndicatorOfCompromise indicatorInfo;
        /// <summary>
        /// Gets or sets the indicator info.
        /// </summary>
        /// <value>The state information contained in the indicator of compromise.</value>
        [XmlElement("ioc", Namespace = "http://schemas.quarizo.com/2010/ioc")]
        public IndicatorOfCompromise IndicatorInfo
        {
            get { return indicatorInfo; }
            set 
            {
                // Changing handlers run while the old value is still in place; Changed handlers
                // see the new one.
                OnIndicatorInfoChanging();
                indicatorInfo = value;
                OnIndicatorInfoChanged();
            }
        }

        public event EventHandler IndicatorInfoChanged;

        protected virtual void OnIndicatorInfoChanged()
        {
            if (IndicatorInfoChanged != null)
                IndicatorInfoChanged(this, EventArgs.Empty);
        }

        public event EventHandler IndicatorInfoChanging;

        protected virtual void OnIndicatorInfoChanging()
        {
            if (IndicatorInfoChanging != null)
                IndicatorInfoChanging(this, EventArgs.Empty);
        }

        #endregion


        #region ICopyable Members

        public override Resource CreateCopy(bool includeAddress)
        {
            // Creating the runtime type lets a subclass be copied as itself; that type needs a
            // public parameterless constructor.
            Indicator obj = (Indicator)Activator.CreateInstance(this.GetType());
            if (obj == null)
                throw new ApplicationException(String.Format("Error while copying {0}", DisplayName));

            // Let the new object take a copy of our values
            obj.UpdateFrom(this);

            // Place the copy in our container
            obj.Container = this.Container;

            // New Requirement objects with the same Title and ScriptTemplate, so adding to or
            // removing from the copy's list leaves the source's list alone; a null source list
            // yields an empty one.
            RequirementList reqList = new RequirementList();
            if(Requirements != null)
            {
                foreach(Requirement requirment in Requirements)
                    reqList.Add(new Requirement{Title = requirment.Title, ScriptTemplate = requirment.ScriptTemplate});
            }
            obj.Requirements = reqList;
            // Make a deep copy
            #region DeepCopy

            IndicatorOfCompromise iocCopy = new IndicatorOfCompromise();
            if (IndicatorInfo != null)
            {
                iocCopy.Author = IndicatorInfo.Author;
                iocCopy.AuthoredDate = IndicatorInfo.AuthoredDate;
                iocCopy.Description = IndicatorInfo.Description;
                // The copy gets a fresh identifier in the hyphenated Guid format instead of
                // reusing the source's.
                iocCopy.Id = Guid.NewGuid().ToString();
                iocCopy.Keywords = IndicatorInfo.Keywords;
                iocCopy.LastModified = IndicatorInfo.LastModified;
                iocCopy.ShortDescription = IndicatorInfo.ShortDescription;

                // deep copy links
                LinkList lnks = new LinkList();
                if(IndicatorInfo.Links != null)
                {
                    foreach (Link l in IndicatorInfo.Links)
                        lnks.Add(new Link{Address = l.Address, Content = l.Content, MimeType = l.MimeType, Relationship = l.Relationship, Title = l.Title});
                }
                iocCopy.Links = lnks;

                // deep copy definition

                List<IocIndicator> definitionCopy = new List<IocIndicator>();
                if(IndicatorInfo.Definition != null)
                {
                    foreach (IocIndicator s in IndicatorInfo.Definition)
                        definitionCopy.Add((IocIndicator)s.Clone());
                }
                iocCopy.Definition = definitionCopy;
            }

            // This assignment raises the changing and changed events on the copy a second time,
            // after those fired by UpdateFrom.
            obj.IndicatorInfo = iocCopy;
            BindToMyController(obj);
            #endregion

            // If include address, make the copy not have one, else leave the address as we copied it
            if (includeAddress == false)
                obj.Address = null;

            return obj;
        }

        public class Requirement
        {
            private String _title;

            [XmlAttribute("title")]
            public String Title
            {
                get { return _title; }
                set { _title = value; }
            }

            private AuditHostScriptCommand _scriptTemplate;

            [XmlElement("script")]
            public AuditHostScriptCommand ScriptTemplate
            {
                get { return _scriptTemplate; }
                set { _scriptTemplate = value; }
            }
        }

        public class RequirementList : List<Requirement>
        {
        }

        private RequirementList _requirementList;
        [XmlArray("requirements"), XmlArrayItem("requirement")]
        public RequirementList Requirements
        {
            get { return _requirementList; }
            set { _requirementList = value; }
        }

        #endregion


        /// <summary>
        /// Copies the base state, then takes the source's IndicatorInfo and Requirements by
        /// reference; result must be an Indicator or the cast throws.
        /// </summary>
        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);

            Indicator from = (Indicator)result;

            this.IndicatorInfo = from.IndicatorInfo;
            this.Requirements = from.Requirements;
        }

        public override bool Equals(object obj)
        {
            Indicator other = obj as Indicator;
            if (other == null)
                return false;

            // IndicatorInfo takes no part in the comparison.
            return (CollectionUtils.CollectionsEqual(Requirements, other.Requirements) && base.Equals(obj));
        }
    }
}

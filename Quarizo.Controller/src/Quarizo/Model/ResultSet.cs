/*
 * Models a cancellable result set that groups a job, an issues document, a manifest, audit and
 * analysis result containers and an optional input count. Every child-valued setter passes the new
 * child to BindToMyController. The Controller setter passes the existing children to it again
 * after the base controller changes. UpdateFrom copies a fetched result set through those same
 * setters. The IContentable and IProvideDefaultContainer members expose the audit and analysis
 * results as browsable children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [Serializable]
    [DataFormat(VendorScopedSubType = "resultset")]
    [Display(SingularNoun="result set", ImageKey="resultset" )]
    [Display(Context = "dirty", SingularNoun = "result set (needs refreshing)", ImageKey = "resultset-dirty" )]
    [Display(Context = "dirtyreference", SingularNoun = "result set (shortcut, needs refreshing)", ImageKey = "resultset-dirtyref" )]
    [Display(Context = "reference", SingularNoun = "result set (shortcut)", ImageKey = "resultset-ref" )]
    public class ResultSet : CancelableResource, IContentable, IProvideDefaultContainer
    {
        /// <summary>
        /// State strings compared against Status.State; only Complete affects cancellation in this
        /// class.
        /// </summary>
        public class State
        {
            public const string Pending = "pending";
            public const string Running = "running";
            public const string Indexing = "indexing";
            public const string Complete = "complete";
            public const string Acquired = "acquired";
            public const string Aborted = "aborted";
            public const string Terminated = "terminated";
            public const string Cancelled = "cancelled";
        }

        Job job;
        Document issues;
        Resource manifest;
        AuditResultContainer auditResults;
        ulong? inputCount; 
        AnalysisResultContainer analysisResults;

        /// <summary>
        /// Always false, so shallow copies of a result set are never offered.
        /// </summary>
        [Browsable( false )]
        public override bool CanCreateShallowCopy
        {
            get
            {
                return false;
            }
        }

        protected override void BeforeFireUpdateCompleted()
        {
            base.BeforeFireUpdateCompleted();
        }

        /// <summary>
        /// With no status yet, the set counts as cancellable. Otherwise any state other than
        /// complete returns true, including aborted or cancelled. This override never returns null.
        /// </summary>
        public override bool? CanCancel()
        {
            if (Status == null)
                return true;

            return Status.State != State.Complete;
        }

        [XmlIgnore]
        public override IRestController Controller
        {
            get
            {
                return base.Controller;
            }

            // Rebinds the audit results, analysis results, manifest and job after the base
            // controller changes; the issues document is bound only through its own setter.
            set
            {
                base.Controller = value;
                BindToMyController( auditResults, analysisResults, manifest, job );
            }
        }

        [XmlElement( "job" )]
        public Job Job
        {
            get
            {
                return job;
            }

            set
            {
                job = value;
                BindToMyController( job );
            }
        }

        /// <summary>
        /// Extends the base field list with a status-activity field tagged with the same context,
        /// so the result has one more entry than the base returns.
        /// </summary>
        public override List<IComplexPropertyField> GetComplexPropertyFields( string context )
        {
            List<IComplexPropertyField> fields = base.GetComplexPropertyFields( context );

            StatusActivityExtractor statusActivityField = new StatusActivityExtractor();
            statusActivityField.Context = context;
            fields.Add( statusActivityField );

            return fields;
        }

        [XmlElement("issues")]
        [TypeConverter("Quarizo.ResultSetIssuesImageTypeConverter,Quarizo.Foundation.UI")]
        [Display( SingularNoun="Issues", Priority=2, ColumnTypeString="Quarizo.UI.ResultSetIssuesImageColumn,Quarizo.Foundation.UI" )]
        public Document Issues
        {
            get
            {
                return issues;
            }

            set
            {
                issues = value;
                BindToMyController(issues);
            }
        }

        [XmlElement( "manifest" )]
        public Resource Manifest
        {
            get
            {
                return manifest;
            }

            set
            {
                manifest = value;
                BindToMyController( manifest );
            }
        }

        [XmlElement( "auditresults" )]
        [Display( SingularNoun="Audits", Priority=1, Weight=1.0f, ColumnTypeString="Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI", TypeConverterString="Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI" )]
        public AuditResultContainer AuditResults
        {
            get
            {
                return auditResults;
            }

            set
            {
                auditResults = value;
                BindToMyController( auditResults );
            }
        }

        /// <summary>
        /// Null when the input_count element is absent; unlike the other setters, this one binds
        /// nothing.
        /// </summary>
        [XmlElement( "input_count" )]
        public ulong? InputCount
        {
            get
            {
                return inputCount;
            }

            set
            {
                inputCount = value;
            }
        }

        [XmlElement( "analysisresults" )]
        [Display( SingularNoun = "Analyses", Priority = 1, Weight = 1.0f, ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI", TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI" )]
        public AnalysisResultContainer AnalysisResults
        {
            get
            {
                return analysisResults;
            }

            set
            {
                analysisResults = value;
                BindToMyController( analysisResults );
            }
        }

        /// <summary>
        /// Called on completion of an UpdateAsync().
        /// </summary>
        /// <param name="e"></param>
        protected override void OnUpdateCompleted( UpdateAsyncEventArgs e )
        {
            base.OnUpdateCompleted( e );
        }

        /// <summary>
        /// Base state is refreshed first, and a result that is not a ResultSet stops there.
        /// Otherwise every child is copied through its property setter, so each passes through
        /// BindToMyController. A null child in the source clears the local one.
        /// </summary>
        public override void UpdateFrom( object result )
        {
            base.UpdateFrom( result );

            ResultSet resultSet = result as ResultSet;
            if( resultSet == null )
                return;

            Job = resultSet.job;

            AuditResults = resultSet.auditResults;
            AnalysisResults = resultSet.analysisResults;
            Manifest = resultSet.manifest;
            Issues = resultSet.Issues;
            InputCount = resultSet.InputCount;
        }

        #region IContentable Members

        /// <summary>
        /// False whenever AuditResults is null, even if analysis results exist; otherwise true when
        /// either container has items. Example: empty audit results and 2 analysis results give
        /// true.
        /// </summary>
        public bool HasContentChildren
        {
            get
            {
                if( AuditResults == null )
                    return false;

                return AuditResults.HasItems() || ( AnalysisResults != null && AnalysisResults.HasItems() );
            }
        }

        public bool IsContentable
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Both containers must be set, since their lists are enumerated directly. Audit results
        /// come first, then analysis results, and null entries are skipped. The typed foreach casts
        /// each item, so an item of another type throws.
        /// </summary>
        public IList<IDisplayable> GetContentChildren()
        {
            List<IDisplayable> children = new List<IDisplayable>();

            IDisplayable child;

            foreach( AuditResult result in AuditResults.GetList() )
            {
                child = result;
                if( child != null )
                    children.Add( child );
            }

            foreach( AnalysisResult result in AnalysisResults.GetList() )
            {
                child = result;
                if( child != null )
                    children.Add( child );
            }

            return children;
        }

        #endregion

        #region IProvideDefaultContainer Members

        /// <summary>
        /// Null if either container is missing. Otherwise the first non-empty container wins, in
        /// audit-then-analysis order, falling back to the audit results when both are empty.
        /// Example: 0 audits and 3 analyses returns AnalysisResults.
        /// </summary>
        public IResourceContainer DefaultContainer
        {
            get
            {
                if( AuditResults == null || AnalysisResults == null )
                    return null;

                if( AuditResults != null && AuditResults.GetCount() > 0 )
                    return AuditResults;

                if( AnalysisResults != null && AnalysisResults.GetCount() > 0 )
                    return AnalysisResults;

                return AuditResults;
            }
        }

        #endregion
    }
}

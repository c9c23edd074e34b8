/*
 * Holds an analysis result made of a manifest document, a result set and a container of documents.
 * Each setter passes its new value to BindToMyController, and a change of controller passes all
 * three parts again at once. UpdateFrom copies the three parts from another AnalysisResult through
 * those setters. The documents container also supplies the content children for display and serves
 * as the default container.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	[Serializable]
	[DataFormat(VendorScopedSubType = "analysisresult")]
	[Display(SingularNoun = "analysis result", ImageKey = "analysisresult")]
	[Display(SingularNoun = "analysis result (shortcut)", ImageKey = "analysisresult-ref", Context = "reference")]
	[Display(SingularNoun = "analysis result (shortcut, needs refreshing)", ImageKey = "analysisresult-dirtyref", Context = "dirtyreference")]
	[Display(SingularNoun = "analysis result (needs refreshing)", ImageKey = "analysisresult-dirty", Context = "dirty")]
	public class AnalysisResult : CancelableResource, IContentable, IDisplayable, IProvideDefaultContainer
	{
        Document manifest;
        ResultSet results;
        DocumentContainer documents;

        public AnalysisResult()
        {
            // Subscribing in the constructor means every later controller change rebinds the
            // parts, not only the ones set afterwards.
            this.ControllerChanged += new EventHandler(AnalysisResult_ControllerChanged);
        }

        void AnalysisResult_ControllerChanged(object sender, EventArgs e)
        {
            // Uses the fields directly, because the setters do not run again when only the
            // controller changes.
            BindToMyController(manifest, documents, results);
        }


        [XmlElement("manifest")]
        public Document Manifest
        {
            get { return manifest; }
            set
            {
                manifest = value;
                BindToMyController(manifest);
            }
        }
        [XmlElement("resultset")]
        public ResultSet Results
        {
            get { return results; }
            set
            {
                results = value;
                BindToMyController(results);
            }
        }

        
        [XmlElement("documents")]
        [Display(SingularNoun="Documents", Priority=2, Weight=1,
            TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI", 
            ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI"
            )]
        public DocumentContainer Documents
        {
            get { return documents; }
            set 
            {     
                documents = value;
                BindToMyController(documents);
            }
        }


        public override void UpdateFrom(object result)
        {
            
            // The base update always runs first; if result is not an AnalysisResult, the method
            // stops after it.
            base.UpdateFrom(result);

            AnalysisResult ar = result as AnalysisResult;
            if (ar == null)
                return;
            
            // Assigns through the properties rather than the fields, so each copied part also goes
            // through BindToMyController for this instance.
            Manifest = ar.manifest;
            Documents = ar.documents;
            Results = ar.results;

            
        }

        public bool HasContentChildren
        {
            // True only when the documents container reports at least one entry.
            get { return this.Documents.GetCount() > 0; }
        }

        public bool IsContentable
        {
            get { return true; }
        }

        public IList<IDisplayable> GetContentChildren()
        {
            IList<IDisplayable> children = new List<IDisplayable>();
            foreach (Document document in Documents.GetList())
            {
                // Document converts to IDisplayable implicitly, so this null check only skips null
                // entries in the list.
                IDisplayable display = document;
                if (display != null)
                {
                    children.Add(display);
                }
            }
            return children;
        }

        public IResourceContainer DefaultContainer
        {
            // Returns the same container that Documents exposes, so the default container and the
            // content children come from one place.
            get { return Documents; }
        }

	}
}

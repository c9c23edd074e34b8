/*
 * Holds one audit issue as four plain text properties on an entity base. The class attribute ties
 * each instance to an XSD-described data format.
 */
namespace FirstResponse.Foundation
{
    /// <summary>
    /// Maps instances to the "issues" element inside a container named mfr.AuditIssueList.
    /// </summary>
    [Quarizo.XsdDataFormatAttribute("http://www.vendor.example/schemas/mfr/", "issues", ContainerName="mfr.AuditIssueList")]    
    public class AuditIssueItem:FirstResponse.Framework.EntityBase
    {
        private string component;            
        private string context;              
        private string message;              
        private string details;              


        public AuditIssueItem()
        {
            
        }
     
        public string Component
        {
            get{return component;}
            set{this.component=value;}
        }

        public string Context
        {
            get{return context;}
            set{this.context=value;}
        }

        public string Message
        {
            get{return message;}
            set{this.message=value;}
        }

        public string Details
        {
            get{return details;}
            set{this.details=value;}
        }
    }
}

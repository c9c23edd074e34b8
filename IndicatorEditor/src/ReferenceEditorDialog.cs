/*
 * Base form for small dialogs that edit one reference as a string value with a type;
 * AddGroupDialog overrides Value and Type, while this base keeps do-nothing defaults.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace IndicatorEditor
{
    public class ReferenceEditorDialog : Form
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "ReferenceEditorDialog";
        }
        /// <summary>
        /// The base setter ignores its value and the getter returns null until a subclass overrides
        /// it.
        /// </summary>
        public virtual string Value
        {
            set
            {
                ;
            }

            get
            {
              return null;
            }
        }

        public virtual string Type
        {
            set
            {
                ;
            }

            get
            {
                return null;
            }
        }
    }
}
